/*
 * Keeps the player's coins and a six-entry card inventory, where entry 0 is the hoe and 1 to 5 are
 * the seeds MapManager plants. A three-card hand shows a sliding window of that inventory, and the
 * UI labels and images are kept in step. selectedCard is a hand slot (0 to 2) or -1, and
 * getSelectedItem maps it through cardInSlots to an inventory index. Most changes end with
 * updateCardHand to refresh the display. The shop methods toggle inShop, which the camera and map
 * read to suppress their input.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayerManager : MonoBehaviour
{
    private int coins;
    private int hoeCost;
    private int hoeUses;
    private int selectedCard;
    /// <summary>
    /// Stays within 1 to 4, so the window center-1 to center+1 always falls inside inventory
    /// indices 0 to 5.
    /// </summary>
    private int centerCard; // card that is in center of cam hand.
    private int[] inventory;
    private int[] cardInSlots;
    public bool inShop;
    public GameObject shopUI;
    public GameObject islandUI;
    public TMP_Text[] cardInventoryText;
    public TMP_Text coinText;
    public TMP_Text hoeUsesText;
    public TMP_Text[] shopCoins;
    public Image[] cardSlotImages;
    public Sprite[] cardImages;
    public Sprite emptyCard;

    void Start()
    {
        coins = 0;
        hoeCost = 25;
        hoeUses = 5;
        selectedCard = -1;
        centerCard = 1;
        // The player starts with one hoe card and one item-1 seed card.
        inventory = new int[6] { 1, 1, 0, 0, 0, 0 };
        cardInSlots = new int[3] { 0, 1, 2 };
        inShop = false;

        shopUI.SetActive(false);
        updateCardHand();
        // Adding 0 only writes the coin label.
        addCoins(0);
    }

    public void shiftHand(int shift)
    {
        centerCard = centerCard + shift;
        // Clamp example: center 4 shifted by +1 gives 5, which becomes 4, so the hand shows items
        // 3, 4 and 5.
        if (centerCard < 1)
        {
            centerCard = 1;
        }
        else if (centerCard > 4)
        {
            centerCard = 4;
        }
        cardInSlots[0] = centerCard - 1;
        cardInSlots[1] = centerCard;
        cardInSlots[2] = centerCard + 1;

        // The slots now hold different items, so the old selection is cleared.
        selectedCard = -1;
        updateCardHand();
    }

    public void updateCardHand()
    {
        coinText.SetText(coins.ToString(), true);
        if (getSelectedItem() == 0)
        { // hoe
            // Alpha 255 shows the hoe-uses label, and alpha 0 in the else branch hides it.
            hoeUsesText.color = new Color32(240, 184, 108, 255);
            hoeUsesText.SetText("Hoe Uses Left: " + hoeUses.ToString(), true);
        }
        else
        {
            hoeUsesText.color = new Color32(240, 184, 108, 0);
        }

        for (int i = 0; i < 3; i++)
        {
            cardInventoryText[i].SetText("x" + inventory[cardInSlots[i]].ToString(), true);
            cardSlotImages[i].overrideSprite = cardImages[cardInSlots[i]];
        }
    }

    public void setSelectedItem(int card)
    { // Sets selected item to card in hand.
        // card is a hand slot from 0 to 2, not an inventory index.
        selectedCard = card;
        Debug.Log(cardInSlots[selectedCard]);
        updateCardHand();
    }

    public int getHoeUses() { return hoeUses; }

    public int getSelectedItem()
    { // Returns index for item in invenory, -1 if none selected.
        if (selectedCard > -1)
        { // Item selected.
            return cardInSlots[selectedCard];
        }
        return -1; // Nothing selected.
    }

    public int getInventory()
    { // Returns amount in inventory of selected item.
        // Precondition: a card must be selected, because selectedCard is used directly as an
        // index.
        return inventory[cardInSlots[selectedCard]];
    }
    public void decreaseInventory()
    {
        if (getSelectedItem() != 0)
        {// not hoe.
            inventory[cardInSlots[selectedCard]]--; // decrease inventory for selected item.
        }
        else
        {// hoe.
            // A hoe card is used up only when its uses reach 0. Then uses reset to 5 if another
            // hoe remains. E.g. 2 hoes at 5 uses: after 5 tills there is 1 hoe with 5 uses.
            hoeUses--;
            if (hoeUses == 0)
            {
                inventory[cardInSlots[selectedCard]]--; // decrease inventory for selected item.
                if (getInventory() > 0)
                { // still has hoes.
                    hoeUses = 5;
                }
            }
        }

        // When the selected item runs out, it is deselected.
        if (getInventory() == 0)
        { // deselect no more of that item.
            selectedCard = -1;
        }
        updateCardHand();
    }

    public void addToInventory(int item)
    { // picked up a harvest.
        inventory[item]++;
        updateCardHand();
    }

    public void addCoins(int amount)
    {
        coins = coins + amount;
        // Coins are capped at 100000.
        if (coins > 100000)
        {
            coins = 100000;
        }
        coinText.SetText(coins.ToString(), true);
    }

    public void buy(string itemCost)
    { // Buy seed cards.
        // The first character is the inventory index and the rest is the price, e.g. "315" buys
        // item 3 for 15 coins. For the hoe (index 0), the price part is ignored and hoeCost is
        // used instead.
        int inventoryIndexOfItem = Int32.Parse(itemCost.Substring(0, 1));
        int itemCostAmount = Int32.Parse(itemCost.Substring(1));
        if (inventoryIndexOfItem != 0)
        { // Not hoe.
            if (coins >= itemCostAmount)
            {
                coins = coins - itemCostAmount;
                inventory[inventoryIndexOfItem]++;
            }
        }
        else
        { // Hoes.
            if (coins >= hoeCost)
            {
                coins = coins - hoeCost;
                inventory[inventoryIndexOfItem]++;
                // If the last hoe had been used up, buying one restores its uses.
                if (hoeUses == 0)
                {
                    hoeUses = 5;
                }
                // The price rises by 25 per purchase (25, 50, 75, ...) and reaches the 500 cap on
                // the 19th raise.
                hoeCost = hoeCost + 25;
                if (hoeCost > 500)
                {
                    hoeCost = 500;
                }
            }
        }
        // The shop labels are refreshed here because updateCardHand only updates the island hand
        // and coin text.
        shopCoins[0].SetText(coins.ToString(), true);
        shopCoins[1].SetText(hoeCost.ToString(), true);
        updateCardHand();
    }

    public void activeShop()
    {
        // Setting this flag makes the camera and map ignore input until deactiveShop clears it.
        inShop = true;
        shopUI.SetActive(true);
        islandUI.SetActive(false);
        shopCoins[0].SetText(coins.ToString(), true);
        shopCoins[1].SetText(hoeCost.ToString(), true);
    }

    public void deactiveShop()
    {
        inShop = false;
        islandUI.SetActive(true);
        shopUI.SetActive(false);
    }
}
