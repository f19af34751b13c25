/*
 * Holds a set of named settings for one entry, read from the attributes of an XML element, copied
 * from another entry or passed in explicitly. It only stores the values; nothing here applies the
 * positions, lengths or fill rules.
 */
using System.Xml;

using TCoreLib;

namespace OsIndependentGuiLib
{
	public class MsrDefinitionEntry
	{
		#region Properties

		/// <summary>
		/// These are the attribute names looked up on the element; note that the id attribute feeds
		/// Name.
		/// </summary>
		readonly static string NameString = "id";
		readonly static string UseTrackString = "usetrack";
		readonly static string StartSequenceString = "startseq";
		readonly static string EndSequenceString = "endseq";
		readonly static string StartPositionString = "startpos";
		readonly static string MaxLengthString = "maxlen";
		readonly static string FillCharString = "fillchar";
		readonly static string FillLenString = "filllen";
		readonly static string FillModeString = "fillmode";
		readonly static string SlotFunctionString = "slot";

		/// <summary>
		/// Fallback values, used both as field initialisers and as the fallback argument of each
		/// TXmlNode lookup: -1 for start position and maximum length, '0' as fill character, 0 for
		/// track and fill length, and empty strings elsewhere.
		/// </summary>
		readonly static string NameDefaultValue = "";
		readonly static int UseTrackDefaultValue = 0;
		readonly static string StartSequenceDefaultValue = "";
		readonly static string EndSequenceDefaultValue = "";
		readonly static int StartPositionDefaultValue = -1;
		readonly static int MaxLengthDefaultValue = -1;
		readonly static char FillCharDefaultValue = '0';
		readonly static int FillLenDefaultValue = 0;
		readonly static string FillModeDefaultValue = "";
		readonly static string SlotFunctionDefaultValue = "";

		string m_Name = NameDefaultValue;
		public string Name { get { return m_Name; } set { m_Name = value; } }

		string m_StartSequence = StartSequenceDefaultValue;
		public string StartSequence { get { return m_StartSequence; } set { m_StartSequence = value; } }

		string m_EndSequence = EndSequenceDefaultValue;
		public string EndSequence { get { return m_EndSequence; } set { m_EndSequence = value; } }

		int m_UseTrack = UseTrackDefaultValue;
		public int UseTrack { get { return m_UseTrack; } set { m_UseTrack = value; } }

		int m_StartPosition = StartPositionDefaultValue;
		public int StartPosition { get { return m_StartPosition; } set { m_StartPosition = value; } }

		int m_MaxLength = MaxLengthDefaultValue;
		public int MaxLength { get { return m_MaxLength; } set { m_MaxLength = value; } }

		char m_FillChar = FillCharDefaultValue;
		public char FillChar { get { return m_FillChar; } set { m_FillChar = value; } }

		int m_FillLen = FillLenDefaultValue;
		public int FillLen { get { return m_FillLen; } set { m_FillLen = value; } }

		string m_FillMode = FillModeDefaultValue;
		public string FillMode { get { return m_FillMode; } set { m_FillMode = value; } }

		string m_SlotFunction = SlotFunctionDefaultValue;
		public string SlotFunction { get { return m_SlotFunction; } set { m_SlotFunction = value; } }

		#endregion

		#region Constructor

		/// <summary>
		/// Leaves every field at its declared default.
		/// </summary>
		public MsrDefinitionEntry() : base()
		{}

		/// <summary>
		/// Copies every field through Init; a null Source throws NullReferenceException.
		/// </summary>
		public MsrDefinitionEntry(MsrDefinitionEntry Source) : base()
		{
			Init(Source);
		}

		public MsrDefinitionEntry(XmlDocument Doc, XmlNode Node) : base()
		{
			Load(Doc, Node);
		}

		#endregion
		
		#region Load And Save

		/// <summary>
		/// Assigns all ten fields on every call, so loading a second element onto an existing entry
		/// keeps nothing from the first. Each lookup passes the field's own default as fallback,
		/// and the fill character uses the char variant.
		/// </summary>
		public void Load(XmlDocument Doc, XmlNode Node)
		{
			Name = TCoreLib.TXmlNode.GetAttribute(Doc, Node, NameString, NameDefaultValue);
			UseTrack = TCoreLib.TXmlNode.GetIntAttribute(Doc, Node, UseTrackString, UseTrackDefaultValue);
			StartPosition = TCoreLib.TXmlNode.GetIntAttribute(Doc, Node, StartPositionString, StartPositionDefaultValue);
			MaxLength = TCoreLib.TXmlNode.GetIntAttribute(Doc, Node, MaxLengthString, MaxLengthDefaultValue);
			FillLen = TCoreLib.TXmlNode.GetIntAttribute(Doc, Node, FillLenString, FillLenDefaultValue);
			StartSequence = TCoreLib.TXmlNode.GetAttribute(Doc, Node, StartSequenceString, StartSequenceDefaultValue);
			EndSequence = TCoreLib.TXmlNode.GetAttribute(Doc, Node, EndSequenceString, EndSequenceDefaultValue);
			FillChar = TCoreLib.TXmlNode.GetCharAttribute(Doc, Node, FillCharString, FillCharDefaultValue);
			FillMode = TCoreLib.TXmlNode.GetAttribute(Doc, Node, FillModeString, FillModeDefaultValue);
			SlotFunction = TCoreLib.TXmlNode.GetAttribute(Doc, Node, SlotFunctionString, SlotFunctionDefaultValue);
		}

		/// <summary>
		/// The argument order here must match the parameter list of the second Init, which differs
		/// from the field declaration order (track before start position, lengths before the
		/// sequences). Swapping two ints or two strings would still compile.
		/// </summary>
		public void Init(MsrDefinitionEntry Source)
		{
			Init(Source.Name, Source.UseTrack, Source.StartPosition, Source.MaxLength, Source.FillLen, Source.StartSequence, Source.EndSequence, Source.FillChar, Source.FillMode, Source.SlotFunction);
		}

		/// <summary>
		/// Overwrites every field with the given values; no value is checked or clamped.
		/// </summary>
		public void Init(string name, int usetrack, int startposition, int maxlength, int filllen, string startsequence, string endsequence, char fillchar, string fillmode, string slotfunction)
		{
			Name = name;
			UseTrack = usetrack;
			StartPosition = startposition;
			MaxLength = maxlength;
			FillLen = filllen;
			StartSequence = startsequence;
			EndSequence = endsequence;
			FillChar = fillchar;
			FillMode = fillmode;
			SlotFunction = slotfunction;
		}
		#endregion
	}
}
