/*
 * Builds the ammo shop list each time the watched object is enabled. The Enabled handler added in
 * Start reads the current gang's weapon array, and DrawAmmoElements destroys the previous rows and
 * instantiates one prefab row per weapon. Each row's buy button takes the pack price from gold,
 * adds the pack's bullets to that weapon, saves, and redraws the whole list. The created rows are
 * kept in ammoBuyElements so that the next redraw can destroy them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BuyAmmoController : MonoBehaviour
{
    public Transform buyAmmoElementContainer;

    public GameObject ammoBuyElementPrefab;
    public GameObjectEnableListener enableAmmoListener;

    List<GameObject> ammoBuyElements;

    WeaponData[] ammoData;

    private void Start()
    {
        ammoBuyElements = new List<GameObject>();

        // Weapon data is read again on every enable, so a gang chosen while the shop was hidden
        // shows up the next time it opens.
        enableAmmoListener.Enabled += () =>
        {
            ammoData = GameDataContainer.instance.currentGang.weaponData;
            DrawAmmoElements();
        };
    }

    void DrawAmmoElements()
    {
        RemoveAmmoElements();

        for (int i = 0; i < ammoData.Length; i++)
        {
            GameObject g = Instantiate(ammoBuyElementPrefab, buyAmmoElementContainer);
            ammoBuyElements.Add(g);

            // Sets the row's local scale to one after it is parented under the container.
            g.GetComponent<RectTransform>().localScale = Vector3.one;

            BuyAmmoElement e = g.GetComponent<BuyAmmoElement>();

            WeaponData d = ammoData[i];

            e.ammoCountText.text = "Ammo: " + d.weaponInfo.bullets.ToString();
            e.ammoIncrementText.text = "+" + d.bulletComplectCount.ToString();
            e.currentDamage.text = d.GetDamage().ToString();
            e.weaponName.text = d.weaponName;
            e.weaponAvatar.overrideSprite = d.avatar;
            e.buyAmmoText.text = d.bulletComplectPrice.ToString();

            // A per-row copy, so each click closure captures its own index rather than the shared
            // loop variable.
            int index = i;
            // The button is enabled when gold covers the price exactly or more; for example, a
            // price of 50 with 50 gold stays clickable.
            e.buyAmmoButton.interactable = d.bulletComplectPrice <= GameDataContainer.instance.Gold;
            e.buyAmmoButton.onClick.AddListener(() => 
            {
                // Looks up the weapon by index in the current gang's array at click time, not in
                // the captured ammoData.
                WeaponData w = GameDataContainer.instance.currentGang.weaponData[index];
                GameDataContainer.instance.Gold -= w.bulletComplectPrice;
                w.weaponInfo.bullets += w.bulletComplectCount;
                GameDataContainer.instance.saveData.Save();
                // Rebuilding every row also recomputes each button's interactable state against
                // the reduced gold.
                DrawAmmoElements();
            });
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame; clearing the list means it tracks only the
    /// rows created next.
    /// </summary>
    void RemoveAmmoElements()
    {
        for (int i = 0; i < ammoBuyElements.Count; i++)
        {
            Destroy(ammoBuyElements[i]);
        }

        ammoBuyElements.Clear();
    }
}
