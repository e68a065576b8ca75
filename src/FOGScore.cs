/*
 * Plain public fields for one score record: user, score, time and rank.
 */
using UnityEngine;

public class FOGScore
{
	public double userId;
	public string userName = string.Empty;
	public double score;
	public double time;
	public double rank;
}
