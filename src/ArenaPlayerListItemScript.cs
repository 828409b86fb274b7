/*
 * Fills a leaderboard row with a player's rank, user name and points, skipping any text field left
 * unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArenaPlayerListItemScript : MonoBehaviour
{
	[SerializeField]
	private Text RankText;
	[SerializeField]
	private Text NameText;
	[SerializeField]
	private Text PointsText;

	public void InitObject(ArenaPlayer player, int rank)
	{
		if (RankText)
		{
			RankText.text = rank.ToString();
		}
		if (NameText)
		{
			NameText.text = player.UserName;
		}
		if (PointsText)
		{
			PointsText.text = player.Points.ToString();
		}
	}
}
