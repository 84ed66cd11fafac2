/*
 * Dialogue record read straight from the stream as twelve four-byte values, with no name lookup
 * through dataman and no check that the stream ends after them.
 */
using System.IO;
public class TALK_PROC : DATA_BASE
{
	public enum TalkType
	{
		NORMAL,
		FULL_SCREEN,
		NOTICE_TEXT,
		NOTICE_NEW
	}

	public enum ModelDirType
	{
		LEFT,
		RIGHT
	}

	/// <summary>
	/// modelID is read as a signed int, which lets it hold this -1 value.
	/// </summary>
	public const int HOST_PLAYER_MODEL = -1;

	public uint id_talk;

	public uint talk_name_ID;

	public uint text_name;

	public uint text;

	public TALK_PROC.TalkType type;

	public uint audioPath;

	public uint showTime;

	public int modelID;

	public TALK_PROC.ModelDirType modelDir;

	public uint nextDialogID;

	public uint delayTime;

	public uint help_hint_id;

	public override void load(Stream s)
	{
		BinaryReader binaryReader = new BinaryReader(s);
		this.id_talk = binaryReader.ReadUInt32();
		this.talk_name_ID = binaryReader.ReadUInt32();
		this.text_name = binaryReader.ReadUInt32();
		this.text = binaryReader.ReadUInt32();
		// Enum casts take the raw uint unchecked; TalkType and ModelDirType number from 0 in
		// declaration order, so 1 maps to FULL_SCREEN and to RIGHT.
		this.type = (TALK_PROC.TalkType)binaryReader.ReadUInt32();
		this.audioPath = binaryReader.ReadUInt32();
		this.showTime = binaryReader.ReadUInt32();
		this.modelID = binaryReader.ReadInt32();
		this.modelDir = (TALK_PROC.ModelDirType)binaryReader.ReadUInt32();
		this.nextDialogID = binaryReader.ReadUInt32();
		this.delayTime = binaryReader.ReadUInt32();
		this.help_hint_id = binaryReader.ReadUInt32();
	}
}
