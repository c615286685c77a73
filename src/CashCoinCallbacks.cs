/*
 * Public handlers for store buttons: five gold packs, five cash packs and a general gold purchase.
 * Each one only writes its own label to the Unity console. No purchase or currency state is kept
 * or changed here.
 */
using UnityEngine;

public class CashCoinCallbacks : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public void BuyGoldPack1() 
    {
        Debug.Log("Gold 1");
    }

    public void BuyGoldPack2()
    {
        Debug.Log("Gold 2");
    }

    public void BuyGoldPack3()
    {
        Debug.Log("Gold 3");
    }

    public void BuyGoldPack4()
    {
        Debug.Log("Gold 4");
    }

    public void BuyGoldPack5()
    {
        Debug.Log("Gold 5");
    }



    //-------------- PACK OF CASH -----------------
    public void BuyCashPack1()
    {
        Debug.Log("Cash 1");
    }

    public void BuyCashPack2()
    {
        Debug.Log("Cash 2");
    }

    public void BuyCashPack3()
    {
        Debug.Log("Cash 3");
    }

    public void BuyCashPack4()
    {
        Debug.Log("Cash 4");
    }

    public void BuyCashPack5()
    {
        Debug.Log("Cash 5");
    }



    /// <summary>
    /// Logs the same way as the pack handlers, with no pack number.
    /// </summary>
    public void BuyGold()
    {
        Debug.Log("BuyGold");
    }




}
