/*
 * A collection of place points that also carries settable exit and win point values.
 */
using System.Collections.Generic;

namespace GaldeDex.Data.Model
{
    public interface IPointCollection : ICollection<IPoint>
    {
        int ExitPoints { get; set; }
        int WinPoints { get; set; }
    }
}
