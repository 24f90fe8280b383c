namespace VelraTro.Model
{
    /// <summary>
    /// Marks a type that carries one record's data.
    /// </summary>
    public interface IEntity
    {
    }
}
