/*
 * Scene-wide singleton for the shop; choosing a ship records the number through UserController and
 * then raises GameController's new-ship event so subscribers can react.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopController : MonoBehaviour
{
    const string SKU_SMALL_DIAMOND_PACK = "sku_small_pack";
    const string SKU_MEDIUM_DIAMOND_PACK = "sku_medium_pack";
    const string SKU_EXTRA_DIAMOND_PACK = "sku_extra_pack";

    #region
    private static ShopController s;
    public static ShopController Self
    {
        get
        {
            return s;
        }
    }

    private void Awake()
    {
        if (s != null)
        {
            Debug.LogError("ShopController is singleton");
            return;
        }
        s = this;
    }
    #endregion



    void Start()
    {


    }

    void Update()
    {

    }



    #region shopSettings
    public void SetShipNumber(int _num)
    {
        UserController.CallShipNumberUpdate(_num);
        // Needs a GameController instance in the scene, since Self is read without a null check.
        GameController.Self.SetNewShip();
    }

    #endregion
}
