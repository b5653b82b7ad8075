using System.Collections.Generic;

namespace SELTARIX.Core.Video.Mp4Parser
{
    public class Mp4FtypBox : Mp4Box
    {
        public uint MajorBrand { get; set; }
        public uint MinorVersion { get; set; }
        public List<uint> CompatibleBrands { get; private set; }

        public Mp4FtypBox(uint size, Mp4Stream stream) : base(size, Mp4BoxType.FTYP)
        {
            MajorBrand = stream.ReadUInt32();
            MinorVersion = stream.ReadUInt32();
            // Brands fill what is left after the 8-byte header, major brand and minor version. A
            // 32-byte ftyp has 4.
            int count = ((int)size - HEADER_SIZE - 8) / 4;
            CompatibleBrands = new List<uint>();
            for (int i = 0; i < count; i++) {
                CompatibleBrands.Add(stream.ReadUInt32());
            }
        }

        public override void WriteBody(Mp4Stream stream)
        {
            stream.WriteUInt32(MajorBrand);
            stream.WriteUInt32(MinorVersion);
            foreach (uint brand in CompatibleBrands) {
                stream.WriteUInt32(brand);
            }
        }
    }
}
