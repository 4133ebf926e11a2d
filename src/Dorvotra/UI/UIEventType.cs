namespace Dorvotra.UI
{
    /// <summary>
    /// Kinds of UI events that UIEventHandler hands to the registered screens.
    /// </summary>
    public enum UIEventType
    {
        Click
    }
}
