// Stand-in for XACT's bank builder, a Windows tool that can't be had here. It writes the three
// files the game opens (global settings .xgs, wave bank .xwb, sound bank .xsb) in the layout
// MonoGame's AudioEngine, WaveBank and SoundBank read, with one silent 16-bit mono PCM wave a
// cue. A cue named with the suffix ":loop" loops forever.
//
// Usage: dotnet run --project stubs/XactBankWriter -- <output folder> <settings name>
//        <wave bank name> <sound bank name> <cue>[:loop] ...
using System;
using System.IO;
using System.Text;

namespace XactBankWriter
{
    static class Program
    {
        const int SampleRate = 22050;
        const byte ZeroDecibels = 180;

        static void Main(string[] args)
        {
            if (args.Length < 5)
            {
                Console.Error.WriteLine("usage: <output folder> <settings name> <wave bank name> <sound bank name> <cue>[:loop] ...");
                Environment.Exit(2);
            }

            string folder = args[0];
            string waveBankName = args[2];
            int cueCount = args.Length - 4;
            string[] cues = new string[cueCount];
            bool[] loops = new bool[cueCount];
            for (int i = 0; i < cueCount; i++)
            {
                loops[i] = args[i + 4].EndsWith(":loop");
                cues[i] = loops[i] ? args[i + 4].Substring(0, args[i + 4].Length - 5) : args[i + 4];
            }

            File.WriteAllBytes(Path.Combine(folder, args[1] + ".xgs"), WriteSettings());
            File.WriteAllBytes(Path.Combine(folder, waveBankName + ".xwb"), WriteWaveBank(waveBankName, cueCount));
            File.WriteAllBytes(Path.Combine(folder, args[3] + ".xsb"), WriteSoundBank(waveBankName, cues, loops));
        }

        /// <summary>
        /// Global settings: one category "Default" at full volume, no variables, curves or DSP.
        /// </summary>
        static byte[] WriteSettings()
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            const uint headerSize = 77;
            writer.Write(Encoding.ASCII.GetBytes("XGSF"));
            writer.Write((ushort)46);           // tool version
            writer.Write((ushort)42);           // format version
            writer.Write((ushort)0);            // crc, not checked
            writer.Write(0L);                   // last modified
            writer.Write((byte)1);              // platform
            writer.Write((ushort)1);            // categories
            writer.Write((ushort)0);            // variables
            writer.Write((ushort)0);
            writer.Write((ushort)0);
            writer.Write((ushort)0);            // rpc curves
            writer.Write((ushort)0);            // dsp presets
            writer.Write((ushort)0);            // dsp parameters
            writer.Write(headerSize);           // categories offset
            writer.Write(headerSize + 10);      // variables offset
            writer.Write(0); writer.Write(0); writer.Write(0); writer.Write(0);
            writer.Write(headerSize + 10);      // category names offset
            writer.Write(headerSize + 18);      // variable names offset
            writer.Write(0);                    // rpc offset
            writer.Write(0);                    // dsp presets offset
            writer.Write(0);                    // dsp parameters offset

            // the category: no instance limit, no fades, full volume, public
            writer.Write((byte)255);
            writer.Write((ushort)0);
            writer.Write((ushort)0);
            writer.Write((byte)0);
            writer.Write(ushort.MaxValue);      // no parent
            writer.Write(ZeroDecibels);
            writer.Write((byte)2);
            writer.Write(Encoding.ASCII.GetBytes("Default\0"));
            writer.Flush();
            return stream.ToArray();
        }

        /// <summary>
        /// In-memory wave bank, one half second silent wave a cue.
        /// </summary>
        static byte[] WriteWaveBank(string name, int waveCount)
        {
            const int headerSize = 52, dataSize = 96, entrySize = 24;
            int waveLength = SampleRate;            // bytes: half a second of 16-bit mono
            int entriesOffset = headerSize + dataSize;
            int playRegionOffset = entriesOffset + entrySize * waveCount;

            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write(Encoding.ASCII.GetBytes("WBND"));
            writer.Write(44);                       // content version
            writer.Write(44);                       // header version
            writer.Write(headerSize); writer.Write(dataSize);
            writer.Write(entriesOffset); writer.Write(entrySize * waveCount);
            writer.Write(0); writer.Write(0);       // seek tables
            writer.Write(0); writer.Write(0);       // entry names
            writer.Write(playRegionOffset); writer.Write(waveLength * waveCount);

            writer.Write(0);                        // flags: in memory, full entries
            writer.Write(waveCount);
            writer.Write(Fixed(name, 64));
            writer.Write(entrySize);
            writer.Write(0);                        // entry name size
            writer.Write(1);                        // alignment
            writer.Write(0);                        // compact format
            writer.Write(0);                        // build time
            writer.Write(0);

            // PCM, one channel, the sample rate, block alignment 2, 16 bits
            int format = (1 << 2) | (SampleRate << 5) | (2 << 23) | (1 << 31);
            for (int i = 0; i < waveCount; i++)
            {
                writer.Write(waveLength / 2 << 4);  // duration in samples, flags
                writer.Write(format);
                writer.Write(i * waveLength);
                writer.Write(waveLength);
                writer.Write(0);
                writer.Write(0);
            }
            writer.Write(new byte[waveLength * waveCount]);
            writer.Flush();
            return stream.ToArray();
        }

        /// <summary>
        /// Sound bank of simple cues; each plays its sound, one clip with one play-wave event.
        /// </summary>
        static byte[] WriteSoundBank(string waveBankName, string[] cues, bool[] loops)
        {
            const int headerSize = 74, soundSize = 19, clipEventsSize = 17;
            int count = cues.Length;
            StringBuilder names = new StringBuilder();
            foreach (string cue in cues)
                names.Append(cue).Append('\0');
            byte[] nameBytes = Encoding.UTF8.GetBytes(names.ToString());

            int waveBankNamesOffset = headerSize;
            int cuesOffset = waveBankNamesOffset + 64;
            int cueNamesOffset = cuesOffset + 5 * count;
            int soundsOffset = cueNamesOffset + nameBytes.Length;
            int eventsOffset = soundsOffset + soundSize * count;

            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write(Encoding.ASCII.GetBytes("SDBK"));
            writer.Write((ushort)46);               // tool version
            writer.Write((ushort)43);               // format version
            writer.Write((ushort)0);                // crc, not checked
            writer.Write(0L);                       // last modified
            writer.Write((byte)1);                  // platform
            writer.Write((ushort)count);            // simple cues
            writer.Write((ushort)0);                // complex cues
            writer.Write((ushort)0);
            writer.Write((ushort)count);            // total cues
            writer.Write((byte)1);                  // wave banks
            writer.Write((ushort)count);            // sounds
            writer.Write((ushort)nameBytes.Length); // cue names length
            writer.Write((ushort)0);
            writer.Write(cuesOffset);               // simple cues
            writer.Write(0);                        // complex cues
            writer.Write(cueNamesOffset);
            writer.Write(0); writer.Write(0);
            writer.Write(soundsOffset);
            writer.Write(waveBankNamesOffset);
            writer.Write(0); writer.Write(0); writer.Write(0);

            writer.Write(Fixed(waveBankName, 64));
            for (int i = 0; i < count; i++)
            {
                writer.Write((byte)0);
                writer.Write(soundsOffset + soundSize * i);
            }
            writer.Write(nameBytes);

            for (int i = 0; i < count; i++)
            {
                writer.Write((byte)1);              // complex sound, no curves, no reverb
                writer.Write((ushort)0);            // category Default
                writer.Write(ZeroDecibels);
                writer.Write((short)0);             // pitch
                writer.Write((byte)0);              // priority
                writer.Write((ushort)0);
                writer.Write((byte)1);              // clips
                writer.Write(ZeroDecibels);         // clip volume
                writer.Write(eventsOffset + clipEventsSize * i);
                writer.Write((ushort)0);            // no filter
                writer.Write((ushort)0);
            }
            for (int i = 0; i < count; i++)
            {
                writer.Write((byte)1);              // events
                writer.Write(1);                    // play wave at time 0
                writer.Write((ushort)0);            // random offset
                writer.Write((byte)0);
                writer.Write((byte)0);
                writer.Write((ushort)i);            // track
                writer.Write((byte)0);              // wave bank
                writer.Write(loops[i] ? (byte)255 : (byte)0);
                writer.Write((ushort)0);
                writer.Write((ushort)0);
            }
            writer.Flush();
            return stream.ToArray();
        }

        static byte[] Fixed(string text, int length)
        {
            byte[] bytes = new byte[length];
            Encoding.UTF8.GetBytes(text, 0, Math.Min(text.Length, length - 1), bytes, 0);
            return bytes;
        }
    }
}
