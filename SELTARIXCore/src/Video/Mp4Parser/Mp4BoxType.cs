namespace SELTARIX.Core.Video.Mp4Parser
{
    /// <summary>
    /// Four-character box types as big-endian numbers.
    /// </summary>
    public static class Mp4BoxType
    {
        public const uint DINF = 0x64696E66; // 'dinf'
        public const uint DREF = 0x64726566; // 'dref'
        public const uint EDTS = 0x65647473; // 'edts'
        public const uint ELST = 0x656C7374; // 'elst'
        public const uint ESDS = 0x65736473; // 'esds'
        public const uint FREE = 0x66726565; // 'free'
        public const uint FTYP = 0x66747970; // 'ftyp'
        public const uint HDLR = 0x68646C72; // 'hdlr'
        public const uint MDAT = 0x6D646174; // 'mdat'
        public const uint MDHD = 0x6D646864; // 'mdhd'
        public const uint MDIA = 0x6D646961; // 'mdia'
        public const uint MINF = 0x6D696E66; // 'minf'
        public const uint MOOV = 0x6D6F6F76; // 'moov'
        public const uint MVHD = 0x6D766864; // 'mvhd'
        public const uint SDP_ = 0x73647020; // 'sdp '
        public const uint SDTP = 0x73647470; // 'sdtp'
        public const uint SMHD = 0x736D6864; // 'smhd'
        public const uint STBL = 0x7374626C; // 'stbl'
        public const uint STCO = 0x7374636F; // 'stco'
        public const uint STSC = 0x73747363; // 'stsc'
        public const uint STSD = 0x73747364; // 'stsd'
        public const uint STSS = 0x73747373; // 'stss'
        public const uint STSZ = 0x7374737A; // 'stsz'
        public const uint STTS = 0x73747473; // 'stts'
        public const uint TKHD = 0x746B6864; // 'tkhd'
        public const uint TRAK = 0x7472616B; // 'trak'
        public const uint URL_ = 0x75726C20; // 'url '
        public const uint URN_ = 0x75726E20; // 'urn '
        public const uint UUID = 0x75756964; // 'uuid'
        public const uint VMHD = 0x766D6864; // 'vmhd'
    }
}
