/*
 * Singleton component holding only an integer count of owned money.
 */
using UnityEngine;

public class UserInfo : SingletonMonoBehaviour<UserInfo> {
	public int moneyOwned;
}
