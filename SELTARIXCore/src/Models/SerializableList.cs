using System.Collections.Generic;

namespace SELTARIX.Core.Models
{
    public class SerializableList<T> : List<T>
    {
    }
}
