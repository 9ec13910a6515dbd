/*
 * Shows one garage bike at a time, stepping with wrap-around, and stores money, owned bikes and
 * the chosen bike in PlayerPrefs under "money", "ownedbikeN" and "currentbike". Start reads the
 * saved bike. Each step or purchase calls showbike, which activates just that bike and rewrites
 * the label.
 */
using UnityEngine;

public class GarageController : MonoBehaviour
{
    public GameObject[] bikes;
    public int[] prices;
    public UILabel infolabel;

    private int current;

    void Start()
    {
        // An unset pref reads as 0, the free bike.
        current = PlayerPrefs.GetInt("currentbike");
        showbike();
    }

    public void shownextbike()
    {
        current = (current + 1) % bikes.Length;
        showbike();
    }

    public void showpreviousbike()
    {
        // Adding Length before the modulo keeps the index non-negative: from 0 with 3 bikes, (0 +
        // 3 - 1) % 3 = 2.
        current = (current + bikes.Length - 1) % bikes.Length;
        showbike();
    }

    /// <summary>
    /// An owned bike (bike 0 always is) becomes the current one; another is bought when the money
    /// covers its price. Without enough money nothing changes.
    /// </summary>
    public void buybike()
    {
        int money = PlayerPrefs.GetInt("money");
        if (!isowned(current))
        {
            if (money < prices[current])
            {
                infolabel.text = "Not enough money";
                return;
            }
            // For example, with 6000 money, buying bike 1 for 5000 leaves 1000 and marks
            // "ownedbike1" as 1.
            PlayerPrefs.SetInt("money", money - prices[current]);
            PlayerPrefs.SetInt("ownedbike" + current, 1);
        }
        PlayerPrefs.SetInt("currentbike", current);
        showbike();
    }

    bool isowned(int bike)
    {
        return bike == 0 || PlayerPrefs.GetInt("ownedbike" + bike) == 1;
    }

    void showbike()
    {
        for (int i = 0; i < bikes.Length; i++)
        {
            bikes[i].SetActive(i == current);
        }
        // The label has two lines, for example "Money : 1000" then "Owned", or "Price : 20000".
        string state = isowned(current) ? "Owned" : "Price : " + prices[current];
        infolabel.text = "Money : " + PlayerPrefs.GetInt("money") + "\n" + state;
    }
}
