/*
 * Shows a randomly chosen in-app offer, filling the panel from the `IAPObject` that `IAPManager`
 * returns for the chosen id.
 */
using SIS;
using UnityEngine;
using UnityEngine.UI;

public class MyOfferScript : MonoBehaviour
{
    public string[] productId;

    public Text DescriptionField;
    public Text PriceField;
    public Image IconField;
    public GameObject OfferPanel;

    IAPObject obj;

    public void updateOffer()
    {
        if (productId.Length > 0)
        {
            // With an empty `productId` nothing happens and the panel stays as it was.
            int id = Random.Range(0, productId.Length);
            obj = IAPManager.GetIAPObject(productId[id]);

            // An already owned "no_ads" or an id with no IAP object makes the method call itself
            // to draw again.
            if(productId[id] == "no_ads" && DBManager.GetPurchase("no_ads") > 0)
            {
                updateOffer();
                return;
            }

            // The panel is shown before the null check, so it is already visible while a retry
            // draws again.
            OfferPanel.SetActive(true);

            if (obj != null)
            {
                DescriptionField.text = obj.description;
                PriceField.text = obj.realPrice;

                // Ids containing "player" hide the icon object instead of setting a sprite; others show it.
                if (!obj.id.Contains("player"))
                    IconField.sprite = obj.icon;
                IconField.gameObject.SetActive(!obj.id.Contains("player"));
            }
            else
                updateOffer();
        }
    }


}
