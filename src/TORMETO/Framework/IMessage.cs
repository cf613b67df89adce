namespace TORMETO.Framework
{
    /// <summary>
    /// Marker interface of the framework's messages (the data objects exchanged with the services).
    /// </summary>
    public interface IMessage
    {
    }
}
