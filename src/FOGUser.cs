/*
 * Plain public fields for one user: id, name, country, xp, coins and admin flag.
 */
using UnityEngine;

public class FOGUser
{
	public double userId;
	public string userName = string.Empty;
	public string country = string.Empty;
	public double xp;
	public double coins;
	public bool isAdmin;
}
