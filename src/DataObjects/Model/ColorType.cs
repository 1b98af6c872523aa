namespace GaldeDex.DataObjects.Model
{
    /// <summary>
    /// The corner of a fight.
    /// </summary>
    public enum ColorType
    {
        Blue,
        Red
    }
}
