/// <summary>
/// The kind of a message box, which colours its header. Global, so that the program's windows
/// and the wizard's message box use this one type.
/// </summary>
public enum WND_MESSAGE_TYPE
{
    WND_MESSAGE_NONE = 0,
    WND_MESSAGE_SUCCESS = 1,
    WND_MESSAGE_WARNING = 2,
    WND_MESSAGE_ERROR = 3,
    WND_MESSAGE_SYNCH = 4,
}
