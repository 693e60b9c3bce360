/*
 * Defines the bit layout of a 24-bit Bluetooth Class of Device value and the codes stored in each
 * of its fields, all as writable public static fields. Four mask and offset pairs cut the value
 * into format, minor, major and service fields. The service flags, major codes and per-major minor
 * codes are values inside those fields, not positions in the full word. A static constructor sets
 * three offsets and builds the valid-service mask before any member of the type is read.
 */
using System.Runtime. InteropServices;

namespace wcl
{
public sealed class wclCODs
{
  /// <summary>
  /// These three get 0, 2 and 8 in the static constructor; like every field here they are writable,
  /// so a change is seen by all later readers in the process.
  /// </summary>
  public static byte COD_FORMAT_BIT_OFFSET;
  public static byte COD_MINOR_BIT_OFFSET;
  public static byte COD_MAJOR_BIT_OFFSET;
  public static byte COD_SERVICE_BIT_OFFSET = 0x0D;

  /// <summary>
  /// Each mask's lowest set bit sits at its field's offset, so a field reads as (cod &amp; mask)
  /// &gt;&gt; offset. Example 0x5A020C: format is 0, minor is (0x0C &amp; 0xFC) &gt;&gt; 2 = 3,
  /// major is 0x0200 &gt;&gt; 8 = 2 (phone), and service is 0x5A0000 &gt;&gt; 13 = 0x2D0.
  /// </summary>
  public static uint COD_FORMAT_MASK = 0x00000003;
  public static uint COD_MINOR_MASK = 0x000000FC;
  public static uint COD_MAJOR_MASK = 0x00001F00;
  public static uint COD_SERVICE_MASK = 0x00FFE000;

  public static byte COD_VERSION = 0x00;

  /// <summary>
  /// Service flags are in units of the shifted service field: LIMITED 0x0001 lands on bit 13 of the
  /// full value and INFORMATION 0x0400 on bit 23.
  /// </summary>
  public static ushort COD_SERVICE_LIMITED = 0x0001;
  public static ushort COD_SERVICE_POSITIONING = 0x0008;
    public static ushort COD_SERVICE_NETWORKING = 0x0010;
    public static ushort COD_SERVICE_RENDERING = 0x0020;
    public static ushort COD_SERVICE_CAPTURING = 0x0040;
    public static ushort COD_SERVICE_OBJECT_XFER = 0x0080;
    public static ushort COD_SERVICE_AUDIO = 0x0100;
    public static ushort COD_SERVICE_TELEPHONY = 0x0200;
    public static ushort COD_SERVICE_INFORMATION = 0x0400;

    /// <summary>
    /// Holds the OR of the nine service flags, 0x07F9, in field units, so it lines up with (cod
    /// &amp; COD_SERVICE_MASK) &gt;&gt; COD_SERVICE_BIT_OFFSET and not with the raw value.
    /// </summary>
    public static uint COD_SERVICE_VALID_MASK;

    /// <summary>
    /// Equals the number of service flag fields declared above.
    /// </summary>
    public static byte COD_SERVICE_MAX_COUNT = 0x09;

  /// <summary>
  /// Runs once before first use of the type, after all field initializers, so the service flags
  /// already hold their values when the mask is built.
  /// </summary>
  static wclCODs()
  {
    COD_FORMAT_BIT_OFFSET = 0;
    COD_MINOR_BIT_OFFSET = 2;
    COD_MAJOR_BIT_OFFSET = 8;
    // Computed only here, so a later write to any service flag field does not update the valid
    // mask.
    COD_SERVICE_VALID_MASK = (uint)((((COD_SERVICE_LIMITED | COD_SERVICE_POSITIONING) | 
    COD_SERVICE_NETWORKING) | COD_SERVICE_RENDERING) | COD_SERVICE_CAPTURING) | 
    COD_SERVICE_OBJECT_XFER | COD_SERVICE_AUDIO | COD_SERVICE_TELEPHONY | COD_SERVICE_INFORMATION;
  }

  /// <summary>
  /// Major codes are 5-bit values for bits 8 to 12; UNCLASSIFIED 0x1F is the largest the field
  /// holds, and TOY 0x08 appears in a full value as 0x0800.
  /// </summary>
  public static byte COD_MAJOR_MISCELLANEOUS = 0x00;
    public static byte COD_MAJOR_COMPUTER = 0x01;
    public static byte COD_MAJOR_PHONE = 0x02;
    public static byte COD_MAJOR_LAN_ACCESS = 0x03;
    public static byte COD_MAJOR_AUDIO = 0x04;
    public static byte COD_MAJOR_PERIPHERAL = 0x05;
    public static byte COD_MAJOR_IMAGING = 0x06;
    public static byte COD_MAJOR_WEARABLE = 0x07;
    public static byte COD_MAJOR_TOY = 0x08;
    public static byte COD_MAJOR_UNCLASSIFIED = 0x1F;

    /// <summary>
    /// Minor codes are 6-bit values for bits 2 to 7, read relative to the major code:
    /// COMPUTER_MINOR_LAPTOP 0x03 appears in a full value as 0x0C.
    /// </summary>
    public static byte COD_COMPUTER_MINOR_UNCLASSIFIED = 0x00;
    public static byte COD_COMPUTER_MINOR_DESKTOP = 0x01;
    public static byte COD_COMPUTER_MINOR_SERVER = 0x02;
    public static byte COD_COMPUTER_MINOR_LAPTOP = 0x03;
    public static byte COD_COMPUTER_MINOR_HANDHELD = 0x04;
    public static byte COD_COMPUTER_MINOR_PALM = 0x05;
    public static byte COD_COMPUTER_MINOR_WEARABLE = 0x06;

    public static byte COD_PHONE_MINOR_UNCLASSIFIED = 0x00;
    public static byte COD_PHONE_MINOR_CELLULAR = 0x01;
	public static byte COD_PHONE_MINOR_CORDLESS = 0x02;
	public static byte COD_PHONE_MINOR_SMART = 0x03;
    public static byte COD_PHONE_MINOR_WIRED_MODEM = 0x04;
    public static byte COD_PHONE_MINOR_COMMON_ISDN_ACCESS = 0x05;

    public static byte COD_AUDIO_MINOR_UNCLASSIFIED = 0x00;
    public static byte COD_AUDIO_MINOR_HEADSET = 0x01;
    public static byte COD_AUDIO_MINOR_HANDS_FREE = 0x02;
    public static byte COD_AUDIO_MINOR_HEADSET_HANDS_FREE = 0x03;
    public static byte COD_AUDIO_MINOR_MICROPHONE = 0x04;
    public static byte COD_AUDIO_MINOR_LOUDSPEAKER = 0x05;
    public static byte COD_AUDIO_MINOR_HEADPHONES = 0x06;
    public static byte COD_AUDIO_MINOR_PORTABLE_AUDIO = 0x07;
    public static byte COD_AUDIO_MINOR_CAR_AUDIO = 0x08;
    public static byte COD_AUDIO_MINOR_SET_TOP_BOX = 0x09;
    public static byte COD_AUDIO_MINOR_HIFI_AUDIO = 0x0A;
    public static byte COD_AUDIO_MINOR_VCR = 0x0B;
    public static byte COD_AUDIO_MINOR_VIDEO_CAMERA = 0x0C;
    public static byte COD_AUDIO_MINOR_CAMCORDER = 0x0D;
    public static byte COD_AUDIO_MINOR_VIDEO_MONITOR = 0x0E;
    public static byte COD_AUDIO_MINOR_VIDEO_DISPLAY_LOUDSPEAKER = 0x0F;
    public static byte COD_AUDIO_MINOR_VIDEO_DISPLAY_CONFERENCING = 0x10;
    public static byte COD_AUDIO_MINOR_GAMING_TOY = 0x12;

    /// <summary>
    /// NO_CATEGORY and UNCLASSIFIED share 0x00, so a zero minor matches both names.
    /// </summary>
    public static byte COD_PERIPHERAL_MINOR_NO_CATEGORY = 0x00;
    public static byte COD_PERIPHERAL_MINOR_UNCLASSIFIED = 0x00;
    public static byte COD_PERIPHERAL_MINOR_JOYSTICK = 0x01;
    public static byte COD_PERIPHERAL_MINOR_GAMEPAD = 0x02;
    public static byte COD_PERIPHERAL_MINOR_REMOTE_CONTROL = 0x03;
    public static byte COD_PERIPHERAL_MINOR_SENSING = 0x04;
    public static byte COD_PERIPHERAL_MINOR_DIGITIZER_TABLET = 0x05;
    public static byte COD_PERIPHERAL_MINOR_CARD_READER = 0x06;
    /// <summary>
    /// Unlike the codes above, these are single bits 4 and 5 of the minor field, so they do not
    /// overlap codes 0x01 to 0x06, which use only bits 0 to 2.
    /// </summary>
    public static byte COD_PERIPHERAL_MINOR_KEYBOARD_MASK = 0x10;
    public static byte COD_PERIPHERAL_MINOR_POINTER_MASK = 0x20;

    /// <summary>
    /// Imaging minors are single bits 2 to 5 of the minor field with no overlap, so several can be
    /// set at once.
    /// </summary>
    public static byte COD_IMAGING_MINOR_DISPLAY_MASK = 0x04;
    public static byte COD_IMAGING_MINOR_CAMERA_MASK = 0x08;
    public static byte COD_IMAGING_MINOR_SCANNER_MASK = 0x10;
    public static byte COD_IMAGING_MINOR_PRINTER_MASK = 0x20;

    public static byte COD_WEARABLE_MINOR_WRIST_WATCH = 0x01;
    public static byte COD_WEARABLE_MINOR_PAGER = 0x02;
    public static byte COD_WEARABLE_MINOR_JACKET = 0x03;
    public static byte COD_WEARABLE_MINOR_HELMET = 0x04;
    public static byte COD_WEARABLE_MINOR_GLASSES = 0x05;

    public static byte COD_TOY_MINOR_ROBOT = 0x01;
    public static byte COD_TOY_MINOR_VEHICLE = 0x02;
    public static byte COD_TOY_MINOR_DOLLACTIONFIGURE = 0x03;
    public static byte COD_TOY_MINOR_CONTROLLER = 0x04;
    public static byte COD_TOY_MINOR_GAME = 0x05;

  /// <summary>
  /// LAN access bits 5 to 7 of the full value are the upper three bits of the minor field, and the
  /// LAN minor mask covers bits 2 to 4 below them. Example: cod 0x0360 gives (0x60 &amp; 0xE0)
  /// &gt;&gt; 5 = 3, which is COD_LAN_ACCESS_50_USED.
  /// </summary>
  public static byte COD_LAN_ACCESS_BIT_OFFSET = 0x05;
  public static uint COD_LAN_MINOR_MASK = 0x0000001C;
  public static uint COD_LAN_ACCESS_MASK = 0x000000E0;

  public static byte COD_LAN_MINOR_UNCLASSIFIED = 0x00;

  /// <summary>
  /// Eight levels, 0 to 7, fill exactly the three access bits; FULL 0x07 shifted left by 5 is the
  /// whole mask 0xE0.
  /// </summary>
  public static byte COD_LAN_ACCESS_0_USED = 0x00;
    public static byte COD_LAN_ACCESS_17_USED = 0x01;
    public static byte COD_LAN_ACCESS_33_USED = 0x02;
    public static byte COD_LAN_ACCESS_50_USED = 0x03;
    public static byte COD_LAN_ACCESS_67_USED = 0x04;
    public static byte COD_LAN_ACCESS_83_USED = 0x05;
    public static byte COD_LAN_ACCESS_99_USED = 0x06;
    public static byte COD_LAN_ACCESS_FULL = 0x07;
}
}
