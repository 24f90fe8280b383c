namespace VelraTro.Model
{
    /// <summary>
    /// Marks a type that is sent to an upstream as a request.
    /// </summary>
    public interface IRequest
    {
    }
}
