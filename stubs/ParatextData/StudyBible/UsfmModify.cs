// Stand-in for Paratext.Data.StudyBible.UsfmModify: one Study Bible addition.
using System;
using SIL.Scripture;

namespace Paratext.Data.StudyBible
{
	/// <summary>USFM to add at a verse.</summary>
	public class UsfmModify
	{
		/// <summary>An addition.</summary>
		public UsfmModify(VerseRef attachment, string usfm)
		{
			Attachment = attachment;
			Usfm = usfm;
		}

		/// <summary>The addition's id.</summary>
		public Guid Guid { get; } = Guid.NewGuid();

		/// <summary>The verse the addition goes after.</summary>
		public VerseRef Attachment { get; }

		/// <summary>The USFM to add.</summary>
		public string Usfm { get; }
	}
}
