/*
 * Describes a recorder drive by its letter, description and unique recorder ID. The constructor
 * sets all three, and each stays writable afterwards.
 */
namespace SELTARIX.Core.DVDBurning
{
    public class BurningDevice
    {
        public BurningDevice(char driveLetter, string description, string uniqueRecorderId)
        {
            this.DriveLetter = driveLetter;
            this.Description = description;
            this.UniqueRecorderId = uniqueRecorderId;
        }
        public string Description { get; set; }
        public char DriveLetter { get; set; }
        public string UniqueRecorderId { get; set; }
    }
}
