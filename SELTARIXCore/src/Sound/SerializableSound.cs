/*
 * Holds a sound's system-sound flag, group-name flag and file as plain settable properties, either
 * copied from an ISound or left at defaults.
 */
namespace SELTARIX.Core.Sound
{
    public class SerializableSound
    {
        public bool IsSystemSound { get; set; }
        public bool IsGroupName { get; set; }
        public string File { get; set; }

        /// <summary>
        /// The empty constructor lets a serializer create the object first and then fill its
        /// properties.
        /// </summary>
        public SerializableSound() {}

        public SerializableSound(ISound sound)
        {
            IsSystemSound = sound.IsSystemSound;
            IsGroupName = sound.IsGroupName;
            File = sound.File;
        }
    }
}
