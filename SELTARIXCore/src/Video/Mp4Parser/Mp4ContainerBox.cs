using System.Collections.Generic;

namespace SELTARIX.Core.Video.Mp4Parser
{
    /// <summary>
    /// A box whose payload is a sequence of boxes.
    /// </summary>
    public class Mp4ContainerBox : Mp4Box
    {
        public List<Mp4Box> Children { get; private set; }

        public Mp4ContainerBox(uint size, uint type) : base(size, type)
        {
            Children = new List<Mp4Box>();
        }

        public Mp4ContainerBox(uint size, uint type, ulong largeSize, Mp4Stream stream, Mp4BoxFactory factory) :
            base(size, type, largeSize)
        {
            Children = new List<Mp4Box>();
            // Children may use only the bytes after this box's header. A 100-byte box with an
            // 8-byte header leaves 92.
            long available = (size == 1 ? (long)largeSize : size) - HeaderSize;
            Mp4Box child;
            // Read returns null once fewer than 8 bytes remain, which ends the loop.
            while ((child = factory.Read(stream, ref available)) != null) {
                Children.Add(child);
            }
        }

        public override void WriteBody(Mp4Stream stream)
        {
            foreach (Mp4Box child in Children) {
                child.Write(stream);
            }
        }
    }
}
