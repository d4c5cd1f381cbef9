// Stand-in for the application's core: view helpers.
using Ganss.Xss;
using Microsoft.AspNetCore.Components;

namespace Velranex.Core.Views.Helpers
{
    public static class MarkupStringExtensions
    {
        private static readonly HtmlSanitizer sanitizer = new();

        /// <summary>
        /// Removes script and other unsafe markup.
        /// </summary>
        public static MarkupString Sanitize(this MarkupString markup) => new(sanitizer.Sanitize(markup.Value ?? string.Empty));
    }
}

namespace Velranex.Core.Views.Helpers.Converters
{
    public static class InputConverters
    {
        /// <summary>
        /// Between stored DateTimeOffset values and the DateTime values of the pickers.
        /// </summary>
        public static class DateTimeOffsetToDateTimeConverter
        {
            public static DateTime? Set(DateTimeOffset? value) => value?.LocalDateTime;

            public static DateTimeOffset? Get(DateTime? value) => value is null ? null : new DateTimeOffset(value.Value);
        }
    }
}
