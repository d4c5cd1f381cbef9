// Stand-in for the application's core: events that modules handle in components.
using Microsoft.AspNetCore.Components;

namespace Velranex.Core.Views.Components.EventManager;

public enum EventType
{
    /// <summary>
    /// A user has logged in.
    /// </summary>
    RelogIn
}

/// <summary>
/// A component that handles one event; a false result fails the event.
/// </summary>
public abstract class ClinSysEventHandlerComponentBase : ComponentBase
{
    public abstract int Priority { get; }
    public abstract EventType EventTypeToHandle { get; }
    public virtual bool LogoutWhenFailed => false;

    public abstract Task<bool> HandleEvent();
}
