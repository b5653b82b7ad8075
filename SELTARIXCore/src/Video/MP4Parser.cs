/*
 * Cuts a time span out of a remote MP4 using HTTP range reads. GetMp4File fetches enough bytes to
 * parse the header boxes, and GetPartialMediaBounds turns a start second and a length into
 * per-sample offset and size lists for the first video and first audio track. GetBoundedMediaData
 * then downloads the matching byte range, and AssembleMp4 writes a new file: the original
 * top-level boxes, one MDAT holding the downloaded bytes, and a rebuilt MOOV whose sample tables
 * describe only the kept samples. GetRemoteVideoCut and GetRemoteThumbnails chain these steps
 * through temporary files under ApplicationSettings.LocalAppData. The STBLStructure is the state
 * passed between steps, and AssembleMp4 replaces its chunk offset lists with rebased ones before
 * the tables are serialized. Durations in the parsed Mp4File boxes are overwritten in place while
 * the MOOV is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SELTARIX.Core.Common.NativeImplementation;
using SELTARIX.Core.Helpers;
using SELTARIX.Core.Interfaces;
using SELTARIX.Core.Models;
using SELTARIX.Core.Settings;
using SELTARIX.Core.Video.Mp4Parser;
using FileAccess = SELTARIX.Core.Common.NativeImplementation.FileAccess;

namespace SELTARIX.Core.Video
{
    /// <summary>
    /// Keeps no fields; each call works only on its arguments, on a new HttpHelper per request and
    /// on the temporary files it creates.
    /// </summary>
    public class MP4Parser
    {

        public MP4Parser()
        {
        }

        /// <summary>
        /// Returns the bytes of a standalone MP4 covering secondsOffset seconds from about
        /// secondsStart. It returns null when the header cannot be read, when no bounds are found,
        /// or when assembly fails.
        /// </summary>
        public byte[] GetRemoteVideoCut(string url, uint secondsStart, uint secondsOffset)
        {
            // A null Mp4File is not checked here; GetPartialMediaBounds returns null for it, which
            // ends the call at the next test.
            var mp4 = GetMp4File(url);
            var stbl = GetPartialMediaBounds(mp4, secondsStart, secondsOffset);
            if (stbl == null)
            {
                return null;
            }

            // Two fresh GUID names keep concurrent calls from writing to each other's files;
            // dataPath holds the raw media bytes and cutPath the assembled output.
            var dataPath = Path.Combine(ApplicationSettings.LocalAppData, Guid.NewGuid().ToString() + ".mp4");
            var cutPath = Path.Combine(ApplicationSettings.LocalAppData, Guid.NewGuid().ToString() + ".mp4");
            // The downloaded range goes to disk first because AssembleMp4 streams the MDAT payload
            // from a file path rather than from memory.
            File.WriteAllBytes(dataPath, GetBoundedMediaData(url, stbl));
            // Both temporary files are deleted after the result is read into memory, whether or
            // not assembly succeeded.
            var cut = AssembleMp4(mp4, stbl, dataPath, cutPath) ? File.ReadAllBytes(cutPath) : null;
            File.Delete(dataPath);
            File.Delete(cutPath);
            return cut;
        }

        /// <summary>
        /// Produces thumbnail image paths for a span of an already parsed file. It returns null
        /// when no bounds are found, an empty array when assembly fails, and otherwise whatever
        /// ffmpeg returns; tempFilesPattern is filled by the ffmpeg helper so the caller can remove
        /// its images.
        /// </summary>
        public string[] GetRemoteThumbnails(string url,uint secondsStart, uint secondsOffset, Mp4File mp4,out string tempFilesPattern,IFFmpegUtility ffmpeg)
        {
            tempFilesPattern = string.Empty;
            var stbl = GetPartialMediaBounds(mp4, secondsStart, secondsOffset);

            if(stbl == null)
            {
                return null;
            }


            // The ranged download is held in memory once, then written to a temporary file for
            // AssembleMp4.
            var data = GetBoundedMediaData(url, stbl);

           
            var tempFileName = Guid.NewGuid().ToString() + ".mp4";
            // The name already ends in ".mp4" and another ".mp4" is added, so the data file has a
            // double extension; only this method uses the path.
            var tempFilePath = ApplicationSettings.LocalAppData + "\\" + tempFileName + ".mp4";

            using (var fsTemp = new FileStream(tempFilePath, FileMode.Create))
            {
                fsTemp.Write(data, 0, data.Length);
            }

            tempFileName = Guid.NewGuid().ToString() + ".mp4";
            var tempCutPath = ApplicationSettings.LocalAppData + "\\" + tempFileName;

            // The first path is the media payload and the second the output; AssembleMp4 also
            // tries to delete the payload file itself, and File.Delete does not throw when the
            // file is already gone.
            var result = AssembleMp4(mp4, stbl, tempFilePath, tempCutPath);
            File.Delete(tempFilePath);

            if (!result)
            {
                tempFilesPattern = string.Empty;
                return new List<string>().ToArray();
            }

            // Thumbnails are requested at 300 by 235 pixels from the locally assembled cut.
            var thumbs = ffmpeg.GetThumbnailBitmaps(tempCutPath, new System.Drawing.Size(300, 235),out var info, out tempFilesPattern, false);

            // When the assembled cut yields no frames, ffmpeg is asked to cut the remote URL
            // directly, and thumbnails are taken from that result instead.
            if(thumbs.Length ==0)
            {
                var ffmpegUrl = ffmpeg.RemoteCutFFMPEG(url, secondsStart, secondsOffset);

                if (!string.IsNullOrEmpty(ffmpegUrl))
                {
                    thumbs  = ffmpeg.GetThumbnailBitmaps(ffmpegUrl, new System.Drawing.Size(300, 235), out var infoCut, out tempFilesPattern, false);
                }
            }

            // Failure to delete the assembled cut is ignored, so a locked file does not lose the
            // thumbnails already produced.
            try
            {
                File.Delete(tempCutPath);
            }catch(Exception exc)
            {
                exc.Message.ToString();
            }
            

            return thumbs;
        }

        /// <summary>
        /// Writes a playable MP4 to filePath from the parsed source, the bounds in stbl and the
        /// media bytes stored at cutFilePath. It returns false only when ShiftOffsets throws. Every
        /// rebuilt box is first written into memory as its type code plus body, then copied into a
        /// fresh stream behind a four-byte size, so each size counts itself.
        /// </summary>
        public bool AssembleMp4(Mp4File mp4, STBLStructure stbl, string cutFilePath, string filePath)
        {
            // Output stream for the new file; top-level boxes, MDAT and MOOV are appended to it in
            // that order.
            Mp4Stream mp4Stream = new Mp4Stream(FileAccess.GetFileStream(filePath, true));

            foreach (Mp4Box mp4Box in mp4.Boxes)
            {
                // MDAT and MOOV are rebuilt below, and top-level container boxes are left out, so
                // only plain leaf boxes such as the file type header are copied as parsed.
                if (!(mp4Box is Mp4ContainerBox) && mp4Box.Type != Mp4BoxType.MDAT && mp4Box.Type != Mp4BoxType.MOOV)
                    mp4Box.Write(mp4Stream);
            }

            // File position where the first media byte will land: the current end of output plus
            // the MDAT header that follows. ShiftOffsets rebases every chunk offset onto it.
            var mdatBoxOffset = mp4Stream.Position + Mp4Box.HEADER_SIZE;

            // The MDAT size is the payload file length plus its own header, cast to 32 bits.
            mp4Stream.WriteUInt32((uint)(FileAccess.GetFileSize(cutFilePath) + Mp4Box.HEADER_SIZE));
            mp4Stream.WriteUInt32(Mp4BoxType.MDAT);

            using (var stream = FileAccess.GetFileStream(cutFilePath, false))
            {
                // Copies the payload in 20480-byte blocks so the media file is never loaded whole.
                var buffer = new byte[20480];
                int bytesRead;

                while ((bytesRead = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    mp4Stream.Write(buffer, bytesRead);
                }
            }



            //MOOV
            Mp4Stream allMoov = new Mp4Stream(new MemoryStream());
            // allMoov starts with the MOOV type only; its size is prepended at the end once the
            // full length is known.
            allMoov.WriteUInt32(Mp4BoxType.MOOV);


            // MVHD gets the new duration, TRAK children are skipped because they are rebuilt
            // below, and other children are copied from the source bytes.
            foreach (Mp4Box mp4Box in mp4.Movie.MoovBox.Children)
            {
                WriteMoovSubbox(allMoov, mp4, stbl.LengthInSeconds, mp4Box);
            }
            try
            {
                // Must run before WriteStbl, which serializes the STCO lists from stbl. It throws
                // when either chunk list is empty, and that ends the assembly with false.
                ShiftOffsets((uint)mdatBoxOffset,stbl);
            } catch
            {
                mp4Stream.Close();
                return false;
            }
            

            // One stream per rebuilt track: video goes into the first and audio into the second.
            Mp4Stream trak1Stream = new Mp4Stream(new MemoryStream());
            Mp4Stream trak2Stream = new Mp4Stream(new MemoryStream());

            trak1Stream.WriteUInt32(Mp4BoxType.TRAK);
            trak2Stream.WriteUInt32(Mp4BoxType.TRAK);

            //manage tkhd
            Mp4Track mp4Track = mp4.Movie.Tracks.FirstOrDefault(t => t.Type == Mp4TrackType.VIDEO);
            // Only the first VIDEO and the first AUDIO track are rebuilt, and the code expects
            // both to be present.
            Mp4Track mp4Track2 = mp4.Movie.Tracks.FirstOrDefault(t => t.Type == Mp4TrackType.AUDIO);

            // Track header duration is in movie timescale units; for a timescale of 1000 and a 10
            // second cut it becomes 10000.
            mp4Track.TrakBox.TkhdBox.Duration = mp4.Movie.TimeScale * stbl.LengthInSeconds;
            mp4Track.TrakBox.TkhdBox.Write(trak1Stream);

            mp4Track2.TrakBox.TkhdBox.Duration = mp4.Movie.TimeScale * stbl.LengthInSeconds;
            mp4Track2.TrakBox.TkhdBox.Write(trak2Stream);


            Mp4Stream tempTrack1MediaStream = new Mp4Stream(new MemoryStream());
            Mp4Stream tempTrack2MediaStream = new Mp4Stream(new MemoryStream());

            // Fills each MDIA stream with its type and the track's non-container MDIA children,
            // with MDHD carrying the new duration.
            WriteMdiaNoMinf(mp4, tempTrack1MediaStream, tempTrack2MediaStream, mp4Track, mp4Track2, stbl.LengthInSeconds);

            Mp4Stream minfVideo = new Mp4Stream(new MemoryStream());
            Mp4Stream minfAudio = new Mp4Stream(new MemoryStream());

            // Fills each MINF stream with its type and every source MINF child except STBL.
            WriteMdiaMinfNoStbl(mp4, minfVideo, minfAudio, mp4Track, mp4Track2);

            Mp4Stream videoStbl = new Mp4Stream(new MemoryStream());
            Mp4Stream audioStbl = new Mp4Stream(new MemoryStream());
            
            // Fills each STBL stream with its type, the untouched table boxes and the rebuilt
            // sample tables.
            WriteStbl(mp4, videoStbl, audioStbl, mp4Track, mp4Track2, stbl);

            videoStbl.Seek(0);
            var vFullData = ReadBytesFromStream(videoStbl.BaseStream);

            videoStbl = new Mp4Stream(new MemoryStream());
            // Size prefix example: if the STBL stream holds 996 bytes (type plus children), 1000
            // is written before it, giving a complete box.
            videoStbl.WriteUInt32((uint)(vFullData.Length + 4));
            videoStbl.Write(vFullData, vFullData.Length);

            audioStbl.Seek(0);
            var aFullData = ReadBytesFromStream(audioStbl.BaseStream);

            audioStbl = new Mp4Stream(new MemoryStream());
            audioStbl.WriteUInt32((uint)(aFullData.Length + 4));
            audioStbl.Write(aFullData, aFullData.Length);


            // ReadBytesFromStream reads from the start regardless of position, so this captures
            // the whole size-prefixed box.
            vFullData = ReadBytesFromStream(videoStbl.BaseStream);
            aFullData = ReadBytesFromStream(audioStbl.BaseStream);

            // The finished STBL is appended as the last child of MINF.
            minfVideo.Write(vFullData, vFullData.Length);
            minfAudio.Write(aFullData, aFullData.Length);



            var videoFullData = ReadBytesFromStream(minfVideo.BaseStream);
            var audioFullData = ReadBytesFromStream(minfAudio.BaseStream);

            minfVideo = new Mp4Stream(new MemoryStream());
            minfAudio = new Mp4Stream(new MemoryStream());

            // Same wrapping for MINF: its type plus children, preceded by that length plus four.
            minfVideo.WriteUInt32((uint)(videoFullData.Length + 4));
            minfVideo.Write(videoFullData, videoFullData.Length);

            minfAudio.WriteUInt32((uint)(audioFullData.Length + 4));
            minfAudio.Write(audioFullData, audioFullData.Length);

            videoFullData = ReadBytesFromStream(minfVideo.BaseStream);
            audioFullData = ReadBytesFromStream(minfAudio.BaseStream);

            // MINF is appended after the MDIA leaf boxes, completing the MDIA body.
            tempTrack1MediaStream.Write(videoFullData, videoFullData.Length);
            tempTrack2MediaStream.Write(audioFullData, audioFullData.Length);


            var vf = ReadBytesFromStream(tempTrack1MediaStream.BaseStream);
            var af = ReadBytesFromStream(tempTrack2MediaStream.BaseStream);
            tempTrack1MediaStream = new Mp4Stream(new MemoryStream());
            tempTrack2MediaStream = new Mp4Stream(new MemoryStream());

            // MDIA receives its size prefix in the same way.
            tempTrack1MediaStream.WriteUInt32((uint)(vf.Length + 4));
            tempTrack2MediaStream.WriteUInt32((uint)(af.Length + 4));

            tempTrack1MediaStream.Write(vf, vf.Length);
            tempTrack2MediaStream.Write(af, af.Length);


            vFullData = ReadBytesFromStream(tempTrack1MediaStream.BaseStream);
            aFullData = ReadBytesFromStream(tempTrack2MediaStream.BaseStream);

            // The TRAK body is TKHD followed by the sized MDIA.
            trak1Stream.Write(vFullData, vFullData.Length);
            trak2Stream.Write(aFullData, aFullData.Length);


            var data1 = ReadBytesFromStream(trak1Stream.BaseStream);
            var data2 = ReadBytesFromStream(trak2Stream.BaseStream);

            trak1Stream = new Mp4Stream(new MemoryStream());
            trak2Stream = new Mp4Stream(new MemoryStream());

            // Each TRAK is sized last, after all of its nested boxes are final.
            trak1Stream.WriteUInt32((uint)(data1.Length + 4));
            trak2Stream.WriteUInt32((uint)(data2.Length + 4));

            trak1Stream.Write(data1, data1.Length);
            trak2Stream.Write(data2, data2.Length);


            data1 = ReadBytesFromStream(trak1Stream.BaseStream);
            data2 = ReadBytesFromStream(trak2Stream.BaseStream);

            // Video TRAK then audio TRAK follow the copied MOOV children.
            allMoov.Write(data1, data1.Length);
            allMoov.Write(data2, data2.Length);

            var cutData = ReadBytesFromStream(allMoov.BaseStream);

            var tempMoovStream = new Mp4Stream(new MemoryStream());
            // MOOV is sized last and then written after MDAT, so the output file ends with the
            // movie header.
            tempMoovStream.WriteUInt32((uint)(cutData.Length + 4));
            tempMoovStream.Write(cutData, cutData.Length);

            cutData = ReadBytesFromStream(tempMoovStream.BaseStream);

            mp4Stream.Write(cutData, cutData.Length);

            mp4Stream.Close();

            try
            {
                // The payload file is removed once copied; a failure here is ignored.
                FileAccess.DeleteFile(cutFilePath);
            } catch
            {
            }
            

            return true;
        }

        /// <summary>
        /// Builds both STBL bodies. Each source STBL child is copied raw except STTS, STSS, STSC,
        /// STSZ and STCO, which are regenerated from stbl. If any MDIA, MINF or STBL level is
        /// missing in either track, the method returns before writing anything, leaving both
        /// streams empty.
        /// </summary>
        private void WriteStbl(Mp4File mp4, Mp4Stream stblVideoStream, Mp4Stream stblAudioStream,
            Mp4Track trackVideo, Mp4Track trackAudio, STBLStructure stbl)
        {
            var mediaBoxVideo = trackVideo.TrakBox.Children.FirstOrDefault(b => b.Type == Mp4BoxType.MDIA) as Mp4MdiaBox;

            if (mediaBoxVideo == null) { return; }

            var minfVideoBox = mediaBoxVideo.Children.FirstOrDefault(b => b.Type == Mp4BoxType.MINF) as Mp4MinfBox;

            if(minfVideoBox == null) { return; }

            var stblVideoBox = minfVideoBox.Children.FirstOrDefault(b => b.Type == Mp4BoxType.STBL) as Mp4StblBox;
            
            if(stblVideoBox == null) {return; }

            var mediaBoxAudio = trackAudio.TrakBox.Children.FirstOrDefault(b => b.Type == Mp4BoxType.MDIA) as Mp4MdiaBox;

            if (mediaBoxAudio == null) { return; }

            var minfAudioBox = mediaBoxAudio.Children.FirstOrDefault(b => b.Type == Mp4BoxType.MINF) as Mp4MinfBox;

            if (minfAudioBox == null) { return; }

            var stblAudioBox = minfAudioBox.Children.FirstOrDefault(b => b.Type == Mp4BoxType.STBL) as Mp4StblBox;

            if (stblAudioBox == null) { return; }

            // Only the type code is written here; AssembleMp4 prepends the size afterwards.
            stblVideoStream.WriteUInt32(Mp4BoxType.STBL);
            stblAudioStream.WriteUInt32(Mp4BoxType.STBL);

            foreach (var box in stblVideoBox.Children)
            {
                if (!(box.Type == Mp4BoxType.STTS || box.Type == Mp4BoxType.STSS
                   || box.Type == Mp4BoxType.STSC
                   || box.Type == Mp4BoxType.STSZ
                   || box.Type == Mp4BoxType.STCO))
                {
                    // RawData is written as-is, so boxes such as the sample descriptions keep
                    // their original bytes and sizes.
                    stblVideoStream.Write(box.RawData, box.RawData.Length);
                }
            }

            foreach(var box in stblAudioBox.Children)
            {
                if(!(box.Type == Mp4BoxType.STTS || box.Type == Mp4BoxType.STSS
   || box.Type == Mp4BoxType.STSC
   || box.Type == Mp4BoxType.STSZ
   || box.Type == Mp4BoxType.STCO))
                {
                    stblAudioStream.Write(box.RawData, box.RawData.Length);
                }
            }

            //Managing the STTS
            WriteSTTS(stbl.STTSVideo, stblVideoBox, stblVideoStream);
            // Rebuilt tables follow the copied boxes in the order STTS, STSS, STSC, STSZ, STCO.
            // Audio gets no STSS, which in the MP4 format means every audio sample is a sync
            // sample.
            WriteSTTS(stbl.STTSAudio, stblAudioBox, stblAudioStream);


            //Managing the STSS VIDEO
            WriteSTSS(stbl.STSSVideo, stblVideoBox, stblVideoStream);


            //Managing the STSC
            WriteSTSC(stbl.STSCVideo, stblVideoBox, stblVideoStream);
            WriteSTSC(stbl.STSCAudio, stblAudioBox, stblAudioStream);


            //Managing the STSZ
            WriteSTSZ(stbl.STSZVideo, stblVideoBox, stblVideoStream);
            WriteSTSZ(stbl.STSZAudio, stblAudioBox, stblAudioStream);


            //Managing the STCO
            WriteSTCO(stbl.STCOVideo, stblVideoBox, stblVideoStream);
            // STCO is written from the lists already rebased by ShiftOffsets, so its offsets point
            // into the new MDAT.
            WriteSTCO(stbl.STCOAudio, stblAudioBox, stblAudioStream);




        }

        /// <summary>
        /// Serializes a 32-bit chunk offset table with one entry per MediaChunk. It requires the
        /// source table to have an STCO child, whose version and flags are reused.
        /// </summary>
        private void WriteSTCO(List<MediaChunk> stco, Mp4StblBox stblBox, Mp4Stream stream)
        {
            var stblCo32 = stblBox.Children.FirstOrDefault(b => b.Type == Mp4BoxType.STCO) as Mp4FullBox;

            // Size is the 8-byte box header, 4 bytes of version and flags, a 4-byte count and 4
            // bytes per entry; 300 chunks give 1216 bytes.
            uint stblSize = (uint)(((stco.Count) * 4) + 8 + 4 + 4);

            stream.WriteUInt32(stblSize);
            stream.WriteUInt32(Mp4BoxType.STCO);

            stream.WriteUInt08((byte)stblCo32.Version);
            stream.WriteUInt24(stblCo32.Flags);
            stream.WriteUInt32((uint)stco.Count);

            foreach (var chunk in stco)
            { stream.WriteUInt32(chunk.Offset); }

        }

        /// <summary>
        /// Serializes a sample size table listing each size explicitly, reusing the version and
        /// flags of the source STSZ.
        /// </summary>
        private void WriteSTSZ(List<uint> stsz, Mp4StblBox stblBox, Mp4Stream stream)
        {
            var stbStsz = stblBox.Children.FirstOrDefault(b => b.Type == Mp4BoxType.STSZ) as Mp4FullBox;

            // 20 bytes are the box header, version and flags, the shared sample size field and the
            // count; 300 samples give 1220 bytes.
            uint stblSize = (uint)((stsz.Count * 4) + 20);

            stream.WriteUInt32(stblSize);
            stream.WriteUInt32(Mp4BoxType.STSZ);

            stream.WriteUInt08((byte)stbStsz.Version);
            stream.WriteUInt24(stbStsz.Flags);

            // A shared sample size of 0 tells readers that per-sample sizes follow.
            stream.WriteUInt32(0);
            stream.WriteUInt32((uint)stsz.Count);

            foreach (var size in stsz)
            { stream.WriteUInt32(size); }
        }

        /// <summary>
        /// Serializes sample-to-chunk entries of 12 bytes each; with the single entry built by
        /// GetPartialMediaBounds the box is 28 bytes.
        /// </summary>
        private void WriteSTSC(List<Mp4StscEntry> stsc, Mp4StblBox stblBox, Mp4Stream stream)
        {
            var stbStsc = stblBox.Children.FirstOrDefault(b => b.Type == Mp4BoxType.STSC) as Mp4FullBox;

            uint stblSize = (uint)((stsc.Count * 12) + 8 + 4 + 4);

            stream.WriteUInt32(stblSize);
            stream.WriteUInt32(Mp4BoxType.STSC);

            stream.WriteUInt08((byte)stbStsc.Version);
            stream.WriteUInt24(stbStsc.Flags);

            stream.WriteUInt32((uint)stsc.Count);

            foreach (var chunk in stsc)
            {
                stream.WriteUInt32(chunk.FirstChunk);
                stream.WriteUInt32(chunk.SamplesPerChunk);
                stream.WriteUInt32(chunk.SampleDescriptionIndex);
            }
        }

        /// <summary>
        /// Serializes the sync sample list as given; numbers are 1-based positions within the cut.
        /// Size is 16 bytes plus 4 per entry.
        /// </summary>
        private void WriteSTSS(List<uint> stss, Mp4StblBox stblBox, Mp4Stream stream)
        {
            var stbStss = stblBox.Children.FirstOrDefault(b => b.Type == Mp4BoxType.STSS) as Mp4FullBox;

            uint stblSize = (uint)(((stss.Count) * 4) + 16);

            stream.WriteUInt32(stblSize);
            stream.WriteUInt32(Mp4BoxType.STSS);

            stream.WriteUInt08((byte)stbStss.Version);


            stream.WriteUInt24(stbStss.Flags);
            stream.WriteUInt32((uint)stss.Count);

            foreach (var stssEntry in stss)
            { stream.WriteUInt32(stssEntry); }

        }

        /// <summary>
        /// Serializes time-to-sample rows of count and delta; the single row built by GetNewSTTS
        /// makes a 24-byte box.
        /// </summary>
        private void WriteSTTS(List<Mp4SttsEntry> stts, Mp4StblBox stblBox, Mp4Stream stream)
        {
            var stbStts = stblBox.Children.FirstOrDefault(b => b.Type == Mp4BoxType.STTS) as Mp4FullBox;

            uint stblSize = (uint)((stts.Count * 8) + 16);

            stream.WriteUInt32(stblSize);
            stream.WriteUInt32(Mp4BoxType.STTS);

            stream.WriteUInt08((byte)stbStts.Version);
            stream.WriteUInt24(stbStts.Flags);
            stream.WriteUInt32((uint)stts.Count);

            foreach (var sttsEntry in stts)
            {
                stream.WriteUInt32(sttsEntry.SampleCount);
                stream.WriteUInt32(sttsEntry.SampleDelta);
            }
        }

        /// <summary>
        /// Writes MINF type codes to both streams, then copies every source MINF child except STBL
        /// as raw bytes. If the video track lacks MDIA or MINF, nothing is written; if only the
        /// audio one is missing, the audio stream holds just its type code.
        /// </summary>
        private void WriteMdiaMinfNoStbl(Mp4File mp4, Mp4Stream minfVideoStream, Mp4Stream minfAudioStream,
            Mp4Track trackVideo, Mp4Track trackAudio)
        {
            var mediaBox = trackVideo.TrakBox.Children.FirstOrDefault(b => b.Type == Mp4BoxType.MDIA) as Mp4MdiaBox;

            if (mediaBox == null) { return; }

            var minfBox = mediaBox.Children.FirstOrDefault(b => b.Type == Mp4BoxType.MINF) as Mp4MinfBox;

            if (minfBox == null) { return; }

            minfVideoStream.WriteUInt32(Mp4BoxType.MINF);
            minfAudioStream.WriteUInt32(Mp4BoxType.MINF);

            foreach (var box in minfBox.Children)
            {
                if (box.Type != Mp4BoxType.STBL)
                    minfVideoStream.Write(box.RawData, box.RawData.Length);
            }

            mediaBox = trackAudio.TrakBox.Children.FirstOrDefault(b => b.Type == Mp4BoxType.MDIA) as Mp4MdiaBox;

            if (mediaBox == null) { return; }

            minfBox = mediaBox.Children.FirstOrDefault(b => b.Type == Mp4BoxType.MINF) as Mp4MinfBox;

            if (minfBox == null) { return; }

            foreach (var box in minfBox.Children)
            {
                if (box.Type != Mp4BoxType.STBL)
                    minfAudioStream.Write(box.RawData, box.RawData.Length);
            }



        }

        /// <summary>
        /// Writes MDIA type codes, then each track's non-container MDIA children; MINF is a
        /// container, so it is left for AssembleMp4 to append. secondsOffset is the cut length in
        /// seconds.
        /// </summary>
        private void WriteMdiaNoMinf(Mp4File mp4, Mp4Stream mdiaVideoStream, Mp4Stream mdiaAudioStream,
            Mp4Track trackVideo, Mp4Track trackAudio, uint secondsOffset)
        {
            mdiaVideoStream.WriteUInt32(Mp4BoxType.MDIA);
            mdiaAudioStream.WriteUInt32(Mp4BoxType.MDIA);

            var mediaBox = trackVideo.TrakBox.Children.FirstOrDefault(b => b.Type == Mp4BoxType.MDIA);


            if (mediaBox != null)
            {
                foreach (var box in (mediaBox as Mp4MdiaBox).Children)
                {
                    // Write non container boxes except mdhd
                    if (box is Mp4ContainerBox == false)
                    {
                        if (box.Type == Mp4BoxType.MDHD)
                        {
                            var mdhdBox = box as Mp4MdhdBox;
                            // MDHD duration is in the track's own timescale: a 10 second cut at
                            // 48000 becomes 480000. The parsed box is changed in place before it
                            // is written.
                            mdhdBox.Duration = secondsOffset * mdhdBox.TimeScale;
                           

                            mdhdBox.Write(mdiaVideoStream);
                        }
                        else
                        {
                            box.Write(mdiaVideoStream);
                        }
                    }
                }
            }

            mediaBox = trackAudio.TrakBox.Children.FirstOrDefault(b => b.Type == Mp4BoxType.MDIA);

            if (mediaBox != null)
            {
                foreach (var box in (mediaBox as Mp4MdiaBox).Children)
                {
                    // Write non container boxes except mdhd
                    if (box is Mp4ContainerBox == false )
                    {
                        if (box.Type == Mp4BoxType.MDHD)
                        {
                            var mdhdBox = box as Mp4MdhdBox;
                            // Same duration rule for the audio MDHD, using the audio timescale.
                            mdhdBox.Duration = secondsOffset * mdhdBox.TimeScale;
                            mdhdBox.Write(mdiaAudioStream);
                        }
                        else
                        {
                            box.Write(mdiaAudioStream);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebases both chunk offset lists so that whichever track's first chunk comes earlier
        /// starts at newInitialOffset, while keeping every distance between chunks as in the
        /// source. Both lists must be non-empty and ascending, since the differences are unsigned.
        /// </summary>
        private void ShiftOffsets(uint newInitialOffset, STBLStructure stbl)
        {
            List<MediaChunk> shiftedA = new List<MediaChunk>();
            List<MediaChunk> shiftedV = new List<MediaChunk>();
            // Example: audio 5000, 5400 and video 5200, 6000 with a new start of 48 give audio 48,
            // 448 and, using the 200-byte gap between first chunks, video 248, 1048.
            if(stbl.STCOAudio[0].Offset< stbl.STCOVideo[0].Offset)
            {
                for (int i = 0; i < stbl.STCOAudio.Count; i++)
                {
                    if (i == 0)
                    {
                        shiftedA.Add(new MediaChunk() { Offset = newInitialOffset, Size = stbl.STCOAudio[i].Size });
                    }
                    else
                    {
                        // Each chunk keeps its gap to the previous chunk of the same track.
                        var dif = stbl.STCOAudio[i].Offset - stbl.STCOAudio[i - 1].Offset;
                        shiftedA.Add(new MediaChunk() { Offset= shiftedA[shiftedA.Count-1].Offset+dif , Size= stbl.STCOAudio[i].Size });
                    }
                }

                // Distance from the earlier track's first chunk to the other's, applied after the
                // first track is rebased.
                var refDif = stbl.STCOVideo[0].Offset - stbl.STCOAudio[0].Offset;

                for (int i = 0; i < stbl.STCOVideo.Count; i++)
                {
                    if (i == 0)
                    {
                        shiftedV.Add(new MediaChunk() { Offset = shiftedA[i].Offset + refDif, Size = stbl.STCOVideo[i].Size });
                    }
                    else
                    {
                        var dif = stbl.STCOVideo[i].Offset - stbl.STCOVideo[i - 1].Offset;
                        shiftedV.Add(new MediaChunk()
                        {
                            Offset = shiftedV[shiftedV.Count - 1].Offset + dif,
                            Size = stbl.STCOVideo[i].Size
                        }) ;
                    }
                }
            }
            else
            {
                for (int i = 0; i < stbl.STCOVideo.Count; i++)
                {
                    if (i == 0)
                    {
                        shiftedV.Add(new MediaChunk() { Offset = newInitialOffset, Size = stbl.STCOVideo[i].Size });
                    }
                    else
                    {
                        var dif = stbl.STCOVideo[i].Offset - stbl.STCOVideo[i - 1].Offset;
                        shiftedV.Add(new MediaChunk() { Offset = shiftedV[shiftedV.Count - 1].Offset + dif, Size = stbl.STCOVideo[i].Size });
                    }
                }

                // Mirror case: video starts first or both start at the same offset, so video is
                // anchored at newInitialOffset.
                var refDif = stbl.STCOAudio[0].Offset - stbl.STCOVideo[0].Offset;

                for (int i = 0; i < stbl.STCOAudio.Count; i++)
                {
                    if (i == 0)
                    {
                        shiftedA.Add(new MediaChunk() { Offset = shiftedV[i].Offset + refDif, Size = stbl.STCOAudio[i].Size });
                    }
                    else
                    {
                        var dif = stbl.STCOAudio[i].Offset - stbl.STCOAudio[i - 1].Offset;
                        shiftedA.Add(new MediaChunk()
                        {
                            Offset = shiftedA[shiftedA.Count - 1].Offset + dif,
                            Size = stbl.STCOAudio[i].Size
                        });
                    }
                }
            }

            // The rebased lists replace the originals on the shared STBLStructure, which WriteSTCO
            // reads later.
            stbl.STCOAudio = shiftedA;
            stbl.STCOVideo = shiftedV;

        }

        /// <summary>
        /// Writes one MOOV child: MVHD with the cut duration, nothing for TRAK, and the raw bytes
        /// of any other child found in the source data.
        /// </summary>
        private void WriteMoovSubbox(Mp4Stream stream, Mp4File mp4, uint secondsOffset, Mp4Box box)
        {
            if (box.Type == Mp4BoxType.MVHD)
            {
                
                
                var mvhdBox = box as Mp4MvhdBox;

                // Movie header duration is in movie timescale units, the same value given to each
                // TKHD.
                mvhdBox.Duration = mp4.Movie.TimeScale * secondsOffset;
                mvhdBox.Write(stream);
            }
            else
            {
                if (box.Type != Mp4BoxType.TRAK)
                {
                    // The box is searched for in the source bytes starting at the current length
                    // of the MOOV being built; when no match is found, the child is dropped.
                    var moovContent = GetAtomBodyByName(box.Type, mp4, (int)stream.Position);
                    if (moovContent != null)
                    {
                        stream.Write(moovContent, moovContent.Length);
                    }
                }
            }
        }

        /// <summary>
        /// Computes the samples of the cut and their tables. The video range runs from the key
        /// frame at or before secondsStart to the one at or before secondsStart plus secondsOffset,
        /// by sample offset. Audio is bounded by the audio chunks preceding those two offsets. It
        /// returns null without a video track, for empty tables, or when an index falls outside the
        /// sample list.
        /// </summary>
        public STBLStructure GetPartialMediaBounds(Mp4File mp4, uint secondsStart,uint secondsOffset) 
        {
            STBLStructure vStbl = new STBLStructure();
            // LengthInSeconds is the requested length, not the length of the snapped range; it
            // later sets every duration field.
            vStbl.LengthInSeconds = secondsOffset;

            if (mp4 == null) { return null; }
            var videoTrack = mp4.Movie.Tracks.FirstOrDefault(t => t.Type == Mp4TrackType.VIDEO);
            var audioTrack = mp4.Movie.Tracks.FirstOrDefault(t => t.Type == Mp4TrackType.AUDIO);

            var vScale = videoTrack == null ? 0 : videoTrack.MediaTimeScale;
            var aScale = audioTrack == null ? 0 : audioTrack.MediaTimeScale;

            Mp4BoxSampleTable vTable = videoTrack == null ? null : videoTrack.SampleTable as Mp4BoxSampleTable;
            // With no video track, IndexSamples swallows the failure and returns an empty list, so
            // the next test returns null before vTable is used.
            var indexedSamples = IndexSamples(vTable);

            if (indexedSamples.Count == 0 || vTable.SttsAtom.Entries.Count == 0)
            {
                return null;
            }

            vStbl.VideoFrames = indexedSamples;

            // 0-based index of the key frame at or before the start time.
            var samplesIndex = GetSampleIndexFromTime(vTable, secondsStart, vScale, true );

            var lastIndex = GetSampleIndexFromTime(vTable,secondsStart+ secondsOffset, vScale, true);
            
            // Example: an end index of 1200 with 1000 sizes is clamped to 998.
            if(lastIndex >= (uint)vTable.StszAtom.Entries.Count)
            {
                lastIndex = (uint)(vTable.StszAtom.Entries.Count - 2);
            }

            // Guards the indexing below when IndexSamples stopped early and its list is shorter
            // than the size table.
            if (samplesIndex >= (uint)indexedSamples.Count || lastIndex >= (uint)indexedSamples.Count)
            {
                return null;
            }

            // Sample file offsets, not timestamps, mark the byte range of the cut.
            ulong vInitPts = indexedSamples[(int)samplesIndex].Offset;
            ulong vEndPts = indexedSamples[(int)lastIndex].Offset;

            vStbl.MediaRange.VideoMediaRange.InitialPosition = vInitPts;
            vStbl.MediaRange.VideoMediaRange.EndPosition = vEndPts;

            //GET DE LA MEOIDA DE VIDEO
            foreach (MediaChunk chunk in indexedSamples)
            {
                //Includes all samples, separated into a video cut and/or an audio cut

                try
                {
                    // The range is half-open, so the sample at the end offset itself is excluded.
                    if (chunk.Offset >= vStbl.MediaRange.VideoMediaRange.InitialPosition
                    && chunk.Offset < vStbl.MediaRange.VideoMediaRange.EndPosition)
                    {
                        // Each sample becomes its own chunk with a zero size, matching the single
                        // one-sample-per-chunk STSC entry added below.
                        vStbl.STCOVideo.Add(new MediaChunk() { Offset = chunk.Offset, Size = 0 });
                        // The span's own key frames, numbered from 1 (stss) in the cut; a track
                        // without stss has only key frames.
                        if (vTable.StssAtom.Entries.Count == 0 || vTable.StssAtom.Entries.Contains(samplesIndex + (uint)vStbl.STCOVideo.Count))
                        {
                            vStbl.STSSVideo.Add((uint)vStbl.STCOVideo.Count);
                        }
                        // Sizes come from the indexed sample, in the same order as the chunk
                        // offsets.
                        vStbl.STSZVideo.Add(chunk.Size);
                    }
                } catch
                {

                }
                
            }

            Mp4BoxSampleTable aTable = audioTrack == null ? null : audioTrack.SampleTable as Mp4BoxSampleTable;
            if (audioTrack != null)
            {
                var aIndexedSamples = IndexSamples(aTable);
                 
                vStbl.AudioSamples = aIndexedSamples;

                if (aIndexedSamples.Count == 0 || aTable.SttsAtom.Entries.Count == 0)
                {
                    return null;
                }

                // Audio bounds are the audio chunk offsets just before each video bound, so
                // interleaved audio starts near the first kept frame.
                var audioInit = GetAudioOffsetInterleaved(vInitPts, aTable);
                var audioEnd = GetAudioOffsetInterleaved(vEndPts, aTable);

                uint iIndex = 0;
                uint eIndex = 0;
                // Finds the sample positions whose offsets equal those chunk offsets; a match not
                // found stays at 0, the first sample.
                for (int i = 0; i < aIndexedSamples.Count;i++)
                {
                    if (aIndexedSamples[i].Offset == audioInit)
                    {

                        iIndex = (uint)i;
                    }
                    if (aIndexedSamples[i].Offset == audioEnd)
                    {
                        eIndex = (uint)i;
                    }

                    // The loop stops early only when both positions are above zero; a match at
                    // position 0 lets it run to the end.
                    if (iIndex > 0 && eIndex > 0)
                    {
                        break;
                    }
                }
                var aInitPts = aIndexedSamples[(int)iIndex].Offset;
                var aEndPts = aIndexedSamples[(int)eIndex].Offset;

                vStbl.MediaRange.AudioMediaRange.InitialPosition = aInitPts;
                vStbl.MediaRange.AudioMediaRange.EndPosition = aEndPts;

                //GET DE LA MEDIA DE AUDIO
                foreach (MediaChunk chunk in aIndexedSamples)
                {
                    //Includes all samples, separated into a video cut and/or an audio cut
                    if (chunk.Offset >= vStbl.MediaRange.AudioMediaRange.InitialPosition && chunk.Offset < vStbl.MediaRange.AudioMediaRange.EndPosition)
                    {
                        // Audio samples are also listed one per chunk, with their sizes kept in
                        // STSZAudio.
                        vStbl.STCOAudio.Add(new MediaChunk() { Offset = chunk.Offset, Size = 0 });
                        vStbl.STSZAudio.Add(chunk.Size);
                    }
                }
            }
            // Entry (1, 1, 1): from chunk 1 on, one sample per chunk, using sample description 1.
            vStbl.STSCVideo.Add(new Mp4StscEntry(1, 1, 1));

            vStbl.STSCAudio.Add(new Mp4StscEntry(1, 1, 1));

            // One timing row per track, with the count equal to the number of kept samples.
            vStbl.STTSVideo = GetNewSTTS(vTable, vStbl.STSZVideo.Count);

            // Without an audio track, STTSAudio keeps whatever the STBLStructure started with.
            vStbl.STTSAudio = aTable == null ? vStbl.STTSAudio : GetNewSTTS(aTable, vStbl.STSZAudio.Count);

            return vStbl;
        }

        private void RepackSamples(STBLStructure stbl, List<MediaChunk> videoFrames, List<MediaChunk> audioSamples)
        {
            var vResidue = videoFrames.Count % 15;
            var aResidue = audioSamples.Count % 20;

            var vIterations = vResidue == 0 ? videoFrames.Count / 15 : (videoFrames.Count / 15) + vResidue;
            var aIterations = aResidue == 0 ? audioSamples.Count / 20 : audioSamples.Count / 20;

            uint ppts = videoFrames[0].Offset;
            for (int i = 1; i <= vIterations; i++)
            {
                stbl.STCOVideo.Add(new MediaChunk() { Offset = ppts, Size = 0 });

                uint total = 0;
                for (int j = (int)(stbl.STCOVideo.Count * 15); j < 15; j++)
                {
                    total = total + stbl.STSZVideo[j];
                }

                ppts = ppts + total;
            }

        }

        /// <summary>
        /// Indexes the video frames and it's offset
        /// </summary>
        /// <param name="table">Instance of a Mp4Table containing all smaple boxes</param>
        /// <returns></returns>
        private List<MediaChunk> IndexSamples(Mp4BoxSampleTable table)
        {
            // Builds a list with one entry per sample, holding its absolute file offset and its
            // size, by walking chunks in STCO order and samples in STSZ order. Any exception ends
            // the walk, and the list built so far is returned.
            var chunks = new List<MediaChunk>();

            uint sampleIndex = 0;
            uint ppts = 0;
            uint chunkIndex = 0;

            try
            {
                // Single STSC entry: every chunk holds the same number of samples. Example: chunks
                // at 1000 and 5000, two per chunk, sizes 100, 200, 300, 400 give offsets 1000,
                // 1100, 5000, 5300.
                if (table.StscAtom.Entries.Count == 1)
                {
                    var spc = table.StscAtom.Entries[0].SamplesPerChunk;
                    foreach (var offset in table.StcoAtom.Entries)
                    {
                        ppts = 0;
                        for (int i = 0; i < spc; i++)
                        {
                            MediaChunk mediaChunk = new MediaChunk();
                            mediaChunk.Size = table.StszAtom.Entries[(int)sampleIndex];
                            // Samples inside a chunk are contiguous, so each offset is the chunk
                            // start plus the sizes before it in that chunk.
                            mediaChunk.Offset = offset + ppts;

                            ppts = ppts + mediaChunk.Size;

                            sampleIndex++;
                            chunks.Add(mediaChunk);
                        }
                    }

                    return chunks;
                }

                foreach (var entry in table.StscAtom.Entries)
                {
                    // An open entry (ChunkCount 0) runs to the last chunk.
                    var chunkCount = entry.ChunkCount == 0 ? table.StcoAtom.Entries.Count - chunkIndex : entry.ChunkCount;

                    // Each STSC entry covers chunkCount consecutive chunks; chunkIndex carries
                    // over between entries.
                    for (int i = 1; i <= chunkCount; i++)
                    {
                        var offset = table.StcoAtom.Entries[(int)chunkIndex];
                        ppts = 0;

                        for (int j = 1; j <= entry.SamplesPerChunk; j++)
                        {
                            MediaChunk mediaChunk = new MediaChunk();
                            mediaChunk.Size = table.StszAtom.Entries[(int)sampleIndex];
                            mediaChunk.Offset = offset + ppts;

                            ppts = ppts + mediaChunk.Size;

                            sampleIndex++;
                            chunks.Add(mediaChunk);
                        }

                        chunkIndex++;
                    }

                    if (entry.ChunkCount == 0)
                    {
                        // An open entry has consumed every remaining chunk, so the walk ends.
                        break;
                    }

                }
            } catch
            {

            }

            return chunks;
        }

        /// <summary>
        /// Finds the 0-based chunk whose offset equals chunkOffset and converts it to a sample
        /// number. It returns 0 when no chunk matches or when the match is the first chunk.
        /// </summary>
        private uint GetSampleByOffset(uint chunkOffset, Mp4BoxSampleTable table, bool isLast)
        {
            uint samplesCount = 0;

            uint currentChunk = 0;
            for (int i = 0; i < table.StcoAtom.Entries.Count; i++)
            {
                if (table.StcoAtom.Entries[i] == chunkOffset)
                {
                    currentChunk = (uint)i;
                    break;
                }
            }

            if (currentChunk == 0)
            {
                return 0;
            }

            if (table.StscAtom.Entries.Count == 1)
            {
                // Single STSC entry: the 1-based number of the chunk's first sample; four samples
                // per chunk and chunk index 3 give 13. isLast is not used on this path.
                return (table.StscAtom.Entries[0].SamplesPerChunk * currentChunk) + 1;
            }
            
            for (int i = 0; i < table.StscAtom.Entries.Count; i++)
                {
                    var entry = table.StscAtom.Entries[i];

                    if (entry.FirstChunk == currentChunk)
                    {
                        if (!isLast)
                        {
                            return samplesCount + 1;
                        }
                        else
                        {
                            return samplesCount + entry.SamplesPerChunk;
                        }
                    }

                    if (i < table.StscAtom.Entries.Count - 1 &&
                        table.StscAtom.Entries[i + 1].FirstChunk > currentChunk)
                    {
                        var chunksIntoEntry = currentChunk - table.StscAtom.Entries[i - 1].FirstChunk;
                        if (!isLast)
                        {
                            return samplesCount = samplesCount + (chunksIntoEntry * entry.SamplesPerChunk);
                        }
                        else
                        {
                            return samplesCount = samplesCount + ((chunksIntoEntry * entry.SamplesPerChunk) + entry.SamplesPerChunk);
                        }
                    }

                    uint chunkCount = 0;
                    if (i < table.StscAtom.Entries.Count - 1)
                    {
                        chunkCount = table.StscAtom.Entries[i + 1].FirstChunk - table.StscAtom.Entries[i].FirstChunk;
                        // Samples covered by the entries passed so far are summed as chunk count
                        // times samples per chunk.
                        samplesCount = samplesCount + (entry.SamplesPerChunk * chunkCount);
                    } else
                    {
                        samplesCount = samplesCount +
                        ((uint)table.StcoAtom.Entries.Count - table.StscAtom.Entries[i].FirstChunk ) * entry.SamplesPerChunk;
                    }


                }

            return 0;
        }

        /// <summary>
        /// Returns the audio chunk offset just before the first one greater than videoOffset. Audio
        /// chunks at 900, 2100, 3300 map video 2500 to 2100, video 800 to 900, and video 4000 to
        /// 3300, the last chunk.
        /// </summary>
        private UInt64 GetAudioOffsetInterleaved(UInt64 videoOffset, Mp4BoxSampleTable audioTable)
        {
            for (int i = 0; i < audioTable.StcoAtom.Entries.Count; i++)
            {
                if (audioTable.StcoAtom.Entries[i] > videoOffset)
                {
                    if (i > 0)
                    {
                        return audioTable.StcoAtom.Entries[i - 1];
                    }
                    else
                    {
                        return audioTable.StcoAtom.Entries[i];
                    }
                }
            }

            return audioTable.StcoAtom.Entries[audioTable.StcoAtom.Entries.Count - 1];
        }

        /// <summary>
        /// Downloads size bytes starting at offset via a ranged request and returns them fully
        /// read; the response stream is closed afterwards.
        /// </summary>
        private byte[] GetMediaRange(string url, uint offset, uint size)
        {
            ResourceLocation resource = new ResourceLocation(url);
            resource.InitialPosition = offset;
            resource.EndPosition = offset + size;

            HttpHelper httpHelper = new HttpHelper();
            Stream responseStream = null;
            httpHelper.GetRemoteResource(resource, out responseStream, true);

            var bytes = ReadBytesFromStream(responseStream);
            responseStream.Close();

            return bytes;
        }

        /// <summary>
        /// Downloads the byte range between stbl.InitPositon and stbl.EndPosition, the media
        /// payload that AssembleMp4 places in MDAT.
        /// </summary>
        private byte[] GetBoundedMediaData(string url, STBLStructure stbl)
        {
            ResourceLocation resource = new ResourceLocation(url);
            resource.InitialPosition = (long)stbl.InitPositon;
            resource.EndPosition = (long)stbl.EndPosition;

            HttpHelper httpHelper = new HttpHelper();
            Stream responseStream = null;
            httpHelper.GetRemoteResource(resource, out responseStream, true);

            var bytes = ReadBytesFromStream(responseStream);
            responseStream.Close();

            return bytes;
        }

        /// <summary>
        /// Copies the sample sizes at 0-based indices from init up to but not including end.
        /// </summary>
        private List<uint> GetNewSTSZ(Mp4BoxSampleTable table, uint init, uint end)
        {
            List<uint> ltSTSZ = new List<uint>();

            for (var i = init; i < end; i++)
            {
                ltSTSZ.Add(table.StszAtom.Entries[(int)i]);
            }

            return ltSTSZ;
        }

        /// <summary>
        /// Builds a single timing row with samplesCount samples at the source's first delta, so any
        /// variation in the source timing is flattened.
        /// </summary>
        private List<Mp4SttsEntry> GetNewSTTS(Mp4BoxSampleTable table, int samplesCount)
        {
            List<Mp4SttsEntry> ltsStts = new List<Mp4SttsEntry>();
            var firstEntry = table.SttsAtom.Entries[0];
            Mp4SttsEntry stts = new Mp4SttsEntry((uint)samplesCount, firstEntry.SampleDelta);
            ltsStts.Add(stts);

           
            return ltsStts;
        }

        /// <summary>
        /// Builds sample-to-chunk entries for a cut whose bounds are chunk offsets. A single source
        /// entry is copied with its first chunk reset to 1. Otherwise the range ends become 1-based
        /// chunk numbers, and the entries from the start chunk on are renumbered so the cut begins
        /// at chunk 1.
        /// </summary>
        private List<Mp4StscEntry> GetNewSTSC(Mp4BoxSampleTable table,uint samplesFirstIndex, 
            uint samplesLastIndex, List<uint> newSTSZ, BinaryRange range)
        {
            List<Mp4StscEntry> ltsEntries = new List<Mp4StscEntry>();
            if (table.StscAtom.Entries.Count == 1)
            {
                var entry = new Mp4StscEntry(1, table.StscAtom.Entries[0].SamplesPerChunk, table.StscAtom.Entries[0].SampleDescriptionIndex);

                ltsEntries.Add(entry);
            }
            else
            {
                // Both bounds must equal chunk offsets exactly; otherwise FindChunkIndexByValue
                // yields 0.
                int initChunk = FindChunkIndexByValue(table, (UInt32)range.InitialPosition);
                int endChunk = FindChunkIndexByValue(table, (UInt32)range.EndPosition);

                uint prevChunkCount = 0;
                for (int i = 0; i < table.StscAtom.Entries.Count; i++)
                {
                    if (table.StscAtom.Entries.Count > i + 1)
                    {
                        if(table.StscAtom.Entries[i].FirstChunk < initChunk)
                        {
                            continue;
                        }

                        if (i == 0)
                        {
                            var entry = new Mp4StscEntry(1, table.StscAtom.Entries[0].SamplesPerChunk, table.StscAtom.Entries[0].SampleDescriptionIndex);
                            ltsEntries.Add(entry);
                            prevChunkCount = (table.StscAtom.Entries[i + 1].FirstChunk - table.StscAtom.Entries[i].FirstChunk);
                            continue;
                        }

                        var nextFirstChunk = table.StscAtom.Entries[i + 1].FirstChunk;
                        if(table.StscAtom.Entries[i].FirstChunk > initChunk)
                        {
                            // New first chunk is the previous new entry's first chunk plus the
                            // chunks it covered, keeping the numbering contiguous.
                            var newFirstChunk = ltsEntries.Count == 0 ? 1: ltsEntries[ltsEntries.Count-1].FirstChunk + prevChunkCount;
                            var stscIndex = (nextFirstChunk >= endChunk || (ltsEntries.Count == 1 && initChunk == 1)) ? i : i-1;
                            
                            var entry = new Mp4StscEntry(newFirstChunk, table.StscAtom.Entries[stscIndex].SamplesPerChunk, 
                                table.StscAtom.Entries[stscIndex].SampleDescriptionIndex);

                            ltsEntries.Add(entry);
                            prevChunkCount = ltsEntries.Count == 1 ? 
                                (uint)(table.StscAtom.Entries[i].FirstChunk - initChunk) : 
                                (uint)(table.StscAtom.Entries[i].FirstChunk - table.StscAtom.Entries[i-1].FirstChunk);
                        }


                        if (nextFirstChunk >= endChunk)
                        {
                            break;
                        }
                    }

                    if(ltsEntries.Count == 0 && i == table.StscAtom.Entries.Count-1)
                    {
                        // When no entry was produced by the last row, the entry before it is used
                        // and made to start at chunk 1.
                        var entry = new Mp4StscEntry(1, table.StscAtom.Entries[i - 1].SamplesPerChunk, table.StscAtom.Entries[i - 1].SampleDescriptionIndex);
                        ltsEntries.Add(entry);
                    }
                }
            }
            return ltsEntries;
        }

        /// <summary>
        /// Returns the 1-based chunk number whose offset equals the given value, or 0 if none;
        /// offsets 1000, 5000, 9000 map 5000 to 2.
        /// </summary>
        private int FindChunkIndexByValue(Mp4BoxSampleTable table, uint offset)
        {
            for (int i = 0; i < table.StcoAtom.Entries.Count; i++)
            {
                if (table.StcoAtom.Entries[i] == offset)
                {
                    return i + 1;
                }
            }

            return 0;
        }

        /// <summary>
        /// Translates a 1-based chunk number of the source into the 1-based position of the same
        /// offset in newSTCO, or 0 when either lookup fails.
        /// </summary>
        private uint MapChunkOffset(Mp4BoxSampleTable table, uint oldIndex, List<uint> newSTCO)
        {
            var oldOffset = 0u;
            for (int i = 0; i < table.StcoAtom.Entries.Count; i++)
            {
                if (i+1 == oldIndex)
                {
                    oldOffset = table.StcoAtom.Entries[i];
                    break;
                }
            }

            for (int i = 0; i < newSTCO.Count; i++)
            {
                if (oldOffset == newSTCO[i])
                {
                    return (uint)i + 1;
                }
            }

            return 0;
        }

        /// <summary>
        /// Keeps source chunks whose offset lies in the half-open range from first to last, with
        /// their byte sizes.
        /// </summary>
        private List<MediaChunk> GetNewSTCO(Mp4BoxSampleTable table, uint first, uint last)
        {
            List<MediaChunk> ltSTCO = new List<MediaChunk>();

           uint chunkIndex = 1;
           foreach (var entry in table.StcoAtom.Entries)
           {
                if ( entry >= first && entry < last)
               {
                   MediaChunk chunk = new MediaChunk();
                   chunk.Offset = entry;
                    
                   // chunkIndex counts every source chunk, kept or not, so GetChunkSize receives
                   // the chunk's 1-based source number.
                   chunk.Size = GetChunkSize(table, chunkIndex);

                   ltSTCO.Add(chunk);
               }
               chunkIndex++;
           }

          
            return ltSTCO;
        }

        /// <summary>
        /// Renumbers the source sync samples inside the half-open range so they are relative to
        /// initIndex.
        /// </summary>
        private List<uint> GetNewSTSS(Mp4BoxSampleTable table,int samplesCount, uint initIndex, uint endIndex)
        {
            List<uint> ltSTSS = new List<uint>();
            // Position 1 is listed first, so the cut always opens on a sync sample.
            ltSTSS.Add(1);
            foreach (var entry in table.StssAtom.Entries)
            {
                 if( entry >= initIndex && entry < endIndex)
                {
                    // Example: initIndex 301 and source sync sample 451 give 151.
                    UInt32 newIndex = entry - initIndex + 1;

                    // A source sync sample equal to initIndex also maps to 1, and this check keeps
                    // it from being listed twice.
                    if (!ltSTSS.Contains(newIndex))
                    {
                        ltSTSS.Add(newIndex);
                    }
                }
            } 

            return ltSTSS;
        }

        /// <summary>
        /// Returns the offset of the chunk that holds a sample number, or 0 when the walk finds
        /// none; isForInit is not read.
        /// </summary>
        private uint GetChunkOffsetBySample(Mp4BoxSampleTable sampleTable, uint sampleIndex, bool isForInit)
        {
            uint samplesSoFar = 0;
            uint entryChunkCount = 0;
            uint chunksSoFar = 0;

            if(sampleTable.StscAtom.Entries.Count == 1)
            {
                // Single STSC entry: chunk index is the sample number divided by samples per
                // chunk, rounded up; four per chunk and sample 10 give 3.
                var index = (sampleIndex % sampleTable.StscAtom.Entries[0].SamplesPerChunk == 0) ? 
                    sampleIndex / sampleTable.StscAtom.Entries[0].SamplesPerChunk : (sampleIndex / sampleTable.StscAtom.Entries[0].SamplesPerChunk) + 1;

                // An index of 1, or one past the last valid index, is lowered by one, so sample 4
                // with four per chunk returns chunk 0.
                if(index > sampleTable.StcoAtom.Entries.Count -1 || index == 1)
                {
                    index--;
                }


                return sampleTable.StcoAtom.Entries[(int)index];
            }


            for (int i = 0; i < sampleTable.StscAtom.Entries.Count; i++)
            {
                if (i == 0)
                {
                    if (sampleTable.StscAtom.Entries[i].SamplesPerChunk >= sampleIndex)
                    {
                        return sampleTable.StcoAtom.Entries[0];
                    }
                    else
                    {
                        samplesSoFar = sampleTable.StscAtom.Entries[i].SamplesPerChunk;
                        chunksSoFar = sampleTable.StscAtom.Entries[i + 1].FirstChunk - sampleTable.StscAtom.Entries[i].FirstChunk;

                    }

                }
                else
                {
                    if (i == sampleTable.StscAtom.Entries.Count-1)
                    {
                        // Reaching the last STSC entry returns the offset of the final chunk.
                        return sampleTable.StcoAtom.Entries[sampleTable.StcoAtom.Entries.Count - 1];
                    }

                    var entrySamples = (sampleTable.StscAtom.Entries[i + 1].FirstChunk -
                        sampleTable.StscAtom.Entries[i].FirstChunk) * sampleTable.StscAtom.Entries[i].SamplesPerChunk;

                    if (samplesSoFar + entrySamples >= sampleIndex)
                    {
                        entryChunkCount = sampleTable.StscAtom.Entries[i + 1].FirstChunk - sampleTable.StscAtom.Entries[i].FirstChunk;

                        for (uint j = 1; j <= entryChunkCount; j++)
                        {
                            samplesSoFar = samplesSoFar + sampleTable.StscAtom.Entries[i].SamplesPerChunk;
                            if (samplesSoFar >= sampleIndex)
                            {
                                return sampleTable.StcoAtom.Entries[(int)(chunksSoFar + j)];
                            }
                        }
                    }

                    samplesSoFar = samplesSoFar + (sampleTable.StscAtom.Entries[i + 1].FirstChunk - 
                        sampleTable.StscAtom.Entries[i].FirstChunk) * sampleTable.StscAtom.Entries[i].SamplesPerChunk;

                    chunksSoFar = chunksSoFar + (sampleTable.StscAtom.Entries[i + 1].FirstChunk - 
                        sampleTable.StscAtom.Entries[i].FirstChunk);
                }
            }


            return 0;
        }


        /// <summary>
        /// Calculates the sample index from the atoms table
        /// </summary>
        /// <param name="sampleTable">Instance for the Mp4BoxSampleTable</param>
        /// <param name="seconds">Time stamp in seconds</param>
        /// <param name="timescale">the time scale from MDHD mp4 atom</param>
        /// <returns></returns>
        private uint GetSampleIndexFromTime(Mp4BoxSampleTable sampleTable, uint seconds, uint timescale, bool isVideo = false)
        {
            // The row lookup runs, but row and preMs are reset to zero below, so the frame
            // duration always comes from the first STTS row.
            uint preMs = 0;
            int row = GetSampleRowFromTime(sampleTable, seconds, timescale, out preMs);

            // Work is done in whole milliseconds, so fractional frame durations are truncated.
            uint millisecs = seconds * 1000;
            preMs = 0;
            row = 0;


            // Example: delta 1001 at timescale 30000 gives 33 ms, and 10 seconds then give sample
            // 303.
            var frameDurationMs = (uint)(((double)sampleTable.SttsAtom.Entries[row].SampleDelta / timescale) * 1000);
            if (frameDurationMs == 0)
            {
                // A delta shorter than a millisecond rounds to 0; using 1 avoids division by zero.
                frameDurationMs = 1;
            }
            var sample = millisecs / frameDurationMs;

            if (!isVideo)
            {
                // Non-video callers get a sample number that is never 0.
                return sample != 0 ? sample :  1;
            }



            // Snaps to a key frame. With key frames 1, 151, 301, 451 and sample 303, 451 is the
            // first above 304, so 0-based 300 is returned. With no STSS entries, or past the last
            // key frame, the unsnapped index is returned.
            for (int i = 0; i < sampleTable.StssAtom.Entries.Count; i++)
            {
                var syncSample = sampleTable.StssAtom.Entries[i];
                // stss numbers the samples from 1; sample is 0-based
                if (syncSample == sample + 1)
                {
                    return sample;
                }
                else if (syncSample > sample + 1)
                {
                    return i > 0 ? sampleTable.StssAtom.Entries[i - 1] - 1 : 0;
                }
            }

            return sample;
        }

        /// <summary>
        /// Finds the STTS row containing the given time and reports, through preMilliSeconds, the
        /// whole milliseconds covered by earlier rows. The last row is returned when the time lies
        /// beyond every row.
        /// </summary>
        private int GetSampleRowFromTime(Mp4BoxSampleTable sampleTable, uint seconds, uint timescale, out uint preMilliSeconds )
        {

            int row = 0;
            preMilliSeconds = 0;

            foreach (var stts in sampleTable.SttsAtom.Entries)
            {
                // Row duration in truncated milliseconds: 300 samples of delta 1001 at 30000 give
                // 33 ms each, so 9900 ms.
                var rowDuration = (uint)(((double)stts.SampleDelta / timescale) * 1000) * stts.SampleCount;

                if ((seconds * 1000 < rowDuration))
                {
                    break;
                }

                // The last row ends the walk without adding its own duration to preMilliSeconds.
                if (row == sampleTable.SttsAtom.Entries.Count -1)
                {
                    break;
                }

                preMilliSeconds = preMilliSeconds + rowDuration;
                row++;
            }

            return row;
        }

        /// <summary>
        /// Sums the sizes of a chunk's samples for a 1-based chunk number. STSC entries are walked
        /// to count the samples in earlier chunks and to find the samples per chunk.
        /// </summary>
        private uint GetChunkSize(Mp4BoxSampleTable table, uint chunkIndex)
        {
            uint firstSample = 0;
            uint samplesPerChunk = 0;
            for (int i = 0; i < table.StscAtom.Entries.Count; i++)
            {
                var entry = table.StscAtom.Entries[i];

                if (i < table.StscAtom.Entries.Count - 1)
                {
                    if (table.StscAtom.Entries[i + 1].FirstChunk > chunkIndex)
                    {
                        // For a chunk before the next entry's first chunk, only the chunks of this
                        // entry that precede it are added.
                        firstSample = firstSample + (chunkIndex - entry.FirstChunk) * entry.SamplesPerChunk;
                        samplesPerChunk = entry.SamplesPerChunk;
                        break;
                    }

                    var entrySamples = (table.StscAtom.Entries[i + 1].FirstChunk - entry.FirstChunk) * entry.SamplesPerChunk;
                    firstSample = firstSample + entrySamples;
                }
                else
                {
                    // The last entry covers every remaining chunk; one entry with two samples per
                    // chunk and chunk 3 gives 4 here.
                    firstSample = firstSample + (chunkIndex - entry.FirstChunk) * entry.SamplesPerChunk;
                    samplesPerChunk = entry.SamplesPerChunk;
                    break;
                }
            }

            firstSample++;

            uint chunkSize = 0;
            // Sizes are summed from firstSample, as incremented above, for samplesPerChunk
            // entries; the example above sums entries 5 and 6.
            for (uint i = firstSample; i < firstSample + samplesPerChunk; i++)
            {
                chunkSize = chunkSize + table.StszAtom.Entries[(int)i];
            }

            return chunkSize;
        }

        /// <summary>
        /// Finds the first occurrence of a box type code in the source bytes at or after
        /// startingIndex. It returns the whole box, header included, or null when the code is not
        /// found.
        /// </summary>
        private byte[] GetAtomBodyByName(UInt32 name, Mp4File mp4, int startingIndex)
        {
            byte[] nameBytes = new byte[4];
            // The type code is turned into four big-endian bytes, the order MP4 box headers use.
            Mp4Util.BytesFromUInt32BE(nameBytes, name);

            var cLength = mp4.RawData.Length;
            var atomIndex = -1;

            for (var i = startingIndex; i < cLength; i++)
            {
                // A match at a position p means the box starts at p minus 4, where its size field
                // is.
                if ((i < cLength - 5) && mp4.RawData[i] == nameBytes[0] &&
                    mp4.RawData[i + 1] == nameBytes[1] && mp4.RawData[i + 2] == nameBytes[2]
                    && mp4.RawData[i + 3] == nameBytes[3])
                {
                    atomIndex = i - 4;
                    break;
                }
            }

            if (atomIndex == -1)
            {
                return null;
            }

            // The box length is read from its own size field and that many bytes are copied.
            var dataLength = Mp4Util.BytesToUInt32BE(mp4.RawData.Skip(atomIndex).Take(4).ToArray());

            return mp4.RawData.Skip(atomIndex).Take((int)dataLength).ToArray();
        }

        /// <summary>
        /// Downloads and parses enough of the file to obtain the movie header. The head of the file
        /// is read in growing ranges; if that fails, the tail is read. It returns null when no
        /// movie header is found.
        /// </summary>
        public Mp4File GetMp4File(string url)
        {
            // First request covers the first 131000 bytes of the file.
            Int64 portion = 131000;

            ResourceLocation resource = new ResourceLocation(url);

            HttpHelper httpHelper = new HttpHelper();
            Stream responseStream = null;


            resource.EndPosition = portion;

            // File size is taken from the first response and reused for the tail request and the
            // result.
            var fileSize = httpHelper.GetRemoteResource(resource, out responseStream, true).FileSize;

            var bytes = ReadBytesFromStream(responseStream);
            responseStream.Close();
            Mp4File file = new Mp4File(new Mp4Stream(new MemoryStream(bytes)));

            // RawData keeps the downloaded bytes so GetAtomBodyByName can copy boxes from them
            // later.
            file.RawData = bytes;

            // Each retry refetches from the start with 200000 more bytes; the last attempt ends at
            // 5131000, after which the check above stops the loop.
            while (file.Movie == null)
            {
                if (portion > 5000000)
                {
                    break;
                }

                portion = portion +200000;

                resource.EndPosition = portion;
                httpHelper.GetRemoteResource(resource, out responseStream, true);

                bytes = ReadBytesFromStream(responseStream);
                responseStream.Close();
                file = new Mp4File(new Mp4Stream(new MemoryStream(bytes)));
                file.RawData = bytes;
            }

            if(file.Movie == null)
            {
                // The tail request spans as many bytes as the last head request, ending at the
                // final byte.
                resource.InitialPosition = fileSize - portion;
                resource.EndPosition = fileSize - 1;

                httpHelper.GetRemoteResource(resource, out responseStream, true);

                bytes = ReadBytesFromStream(responseStream);
                responseStream.Close();

                var moovIndex = GetMoovIndex(bytes);

                if(moovIndex == -1)
                { return null; }

                // Tail bytes from the found box onward are kept and placed after the head's
                // top-level boxes, forming a buffer the parser can read as a file.
                var moov = bytes.Skip(moovIndex).ToArray();

                // The head boxes, minus MDAT, come from the last head parse attempt.
                var media = GetTopBoxes(file);

                var moovWithIndex = new byte[media.Length+moov.Length];
                Buffer.BlockCopy(media, 0, moovWithIndex, 0,media.Length);
                Buffer.BlockCopy(moov, 0, moovWithIndex, media.Length, moov.Length);

                file = new Mp4File(new Mp4Stream(new MemoryStream(moovWithIndex)));
                file.RawData = moovWithIndex;

                if(file.Movie == null)
                {
                    return null;
                }

            }

            // FileSize is set only on a successful result.
            file.FileSize = fileSize;
            return file;

        }

        /// <summary>
        /// Return all the top level boxes. Currently used to download the moov box from the end of the source file.
        /// </summary>
        /// <returns>an array of bytes containing the boxes until mdat (mdat excluded)</returns>
        private byte[] GetTopBoxes(Mp4File mp4file)
        {
            // Each non-MDAT box is re-serialized rather than copied from the downloaded bytes.
            var mp4Stream = new Mp4Stream(new MemoryStream());

            foreach (var box in mp4file.Boxes)
            {
                if (box.Type != Mp4BoxType.MDAT)
                {
                    box.Write(mp4Stream);
                }
            }

            // Rewinding is harmless here, since ReadBytesFromStream restores the position it
            // finds.
            mp4Stream.Position = 0;
            return ReadBytesFromStream(mp4Stream.BaseStream);
        }

        /// <summary>
        /// Scans for a fixed four-byte pattern and returns the offset four bytes before the first
        /// match, where a box size field would begin, or -1.
        /// </summary>
        private int GetMoovIndex(byte[] data)
        {
            var cLength = data.Length;
            for (var i = 0; i < cLength; i++)
            {
                if ((i < cLength - 5) && data[i] == 0x6d && data[i + 1] == 0x6f
                    && data[i + 2] == 0x6f && data[i + 3] == 0x76)
                {
                    // The last five positions are never tested as matches, and a match within the
                    // first four bytes gives a negative result.
                    return i-4;
                }
            }
            return -1;

        }

        /// <summary>
        /// Read bytes from a stream and do NOT close it
        /// </summary>
        /// <param name="input">Stream object</param>
        /// <returns></returns>
        public byte[] ReadBytesFromStream(Stream input)
        {
            // A seekable stream is read from its start regardless of its current position.
            long initialPos = 0;
            if (input.CanSeek)
            {
                initialPos = input.Position;
                input.Position = 0;
            }
            var buffer = new byte[16 * 1024];
            using (MemoryStream ms = new MemoryStream())
            {
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }

                // The original position is restored, so callers can keep writing after a read;
                // non-seekable streams are read from where they are and left at their end.
                if (input.CanSeek)
                {
                    input.Position = initialPos;
                }
                return ms.ToArray();
            }
        }
    }
}
