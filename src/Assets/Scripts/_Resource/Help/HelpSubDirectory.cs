/*
 * Serializable help entry that returns a memberwise copy of itself or overwrites its Title and
 * Text from another entry.
 */
using UnityEngine;

[System.Serializable]
public class HelpSubDirectory :HelpDirectoryBase
{
	/// <summary>
	/// データコピーする(ディープクローン)
	/// </summary>
	/// <returns>自分( ゝω★)</returns>
	public HelpSubDirectory Clone()
	{
		HelpSubDirectory res = (HelpSubDirectory)MemberwiseClone();

		return res;
	}

	public void SetData(HelpSubDirectory data)
	{
		// Only Title and Text are copied from the given entry.
		this.Title = data.Title;
		this.Text = data.Text;
	}

}
