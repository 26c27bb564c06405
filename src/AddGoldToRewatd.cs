/*
 * Adds RewatdGoldCount to the current BraviLinetting.Money and passes the sum to
 * BraviLinetting.SetMoney whenever CoinsAccrued is called.
 */
using UnityEngine;

public class AddGoldToRewatd : MonoBehaviour {
	public int RewatdGoldCount;
	public void CoinsAccrued (){
		int count = BraviLinetting.Money + RewatdGoldCount;
		BraviLinetting.SetMoney(count);
	}
}
