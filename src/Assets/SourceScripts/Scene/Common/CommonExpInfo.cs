/// <summary>
/// Writes the experience gained within the current rank as "gained/needed" into expLabel. Both
/// numbers are measured from the previous rank's totalExp. At the last rank the label shows dashes
/// instead.
/// </summary>
public class CommonExpInfo : LanguageUtil
{
	public UILabel expLabel;

	public void Awake()
	{
	}

	public void UpdateExpInfo()
	{
		int num = (int)ed.getPlayerRank;
		int rank = ed.GetLastRank().rank;
		if (num == rank)
		{
			expLabel.text = "- - - / - - -";
			return;
		}
		RankTableData rankTable = ed.GetRankTable(num);
		if (num >= ed.GetRankTable(ed.rankTable.Count).rank)
		{
			rankTable = ed.GetRankTable(num - 1);
		}
		RankTableData rankTable2 = ed.GetRankTable(num - 1);
		uint getPlayerExp = ed.getPlayerExp;
		uint totalExp = rankTable2.totalExp;
		uint totalExp2 = rankTable.totalExp;
		expLabel.text = (getPlayerExp - totalExp).ToString() + "/" + (totalExp2 - totalExp);
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}
