// Stand-in for Paratext.Data.ScrTag: one USFM marker's style.
namespace Paratext.Data
{
	/// <summary>The style of one USFM marker.</summary>
	public class ScrTag
	{
		internal ScrTag(string marker, ScrStyleType styleType, ScrTextType textType)
		{
			Marker = marker;
			StyleType = styleType;
			TextType = textType;
		}

		/// <summary>The marker, without backslash.</summary>
		public string Marker { get; }

		/// <summary>Paragraph, character or note style.</summary>
		public ScrStyleType StyleType { get; }

		/// <summary>What kind of text the style holds.</summary>
		public ScrTextType TextType { get; }
	}
}
