/*
 * Runs a garage screen where the player steps through a row of car objects, buys locked cars with
 * coins and picks one before moving on to level selection. Start loads the coin balance from
 * PlayerPrefs and resets the static CarCounter to the first car. changecar moves that index one
 * step and switches between the buy and select controls, depending on whether a "buyCar" key with
 * that index exists. Update redraws the balance and hides the navigation buttons at the ends on
 * every frame. BuyButton saves coins and ownership together, SelectButton stores the choice and
 * swaps panels, and LevelSelection loads a scene while filling a progress bar.
 */
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;  // Required when Using UI elements.
using UnityEngine;



public class NewGarageScript : MonoBehaviour
{

    /// <summary>
    /// Indexed by CarCounter. changecar touches CarCounter+1, and Next is hidden at 7, so entries 0
    /// through 7 are used.
    /// </summary>
    public GameObject[] PlayerCar;
    public GameObject NextButton;
    public GameObject PreviousButton;
    public GameObject PriceBox;
    public Text Prices;


    /// <summary>
    /// Used only to display the price in changecar. BuyButton charges its own amounts, which match
    /// entries 1 to 7. Entry 0 is never shown because Update hides the price box at index 0.
    /// </summary>
    private int[] PlayerCarPrices = { 0, 1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000 };
    /// <summary>
    /// In-memory copy of the "Coins" preference. BuyButton changes both at the same time so they
    /// stay equal.
    /// </summary>
    private int Coins;
    int BoughtCars;
    int select;
    /// <summary>
    /// A static field keeps its value across scene loads, so Start sets it back to 0 when the
    /// garage opens.
    /// </summary>
    public static int CarCounter = 0;
    public Text TotalCoins;
    public Text NoMoney;
    public GameObject carSelectionPanel;
    public GameObject LevelSelectionPanel;
    public GameObject BuyBtn;
    public GameObject SelectBtn;

    public GameObject LoadingScreenPanel;
    public Image LoadingImage;
    public Text loadingText;



    void Start()
    {

        PlayerPrefs.GetInt("CarSelected", 0);
        Coins = PlayerPrefs.GetInt("Coins");
        BoughtCars = PlayerPrefs.GetInt("buyCar", 0);
        Time.timeScale = 1;

        // Index 0 counts as owned. Update keeps Select visible and Buy hidden there.
        CarCounter = 0;
        SelectBtn.SetActive(true);

    }


    void Update()
    {

        // Refreshed every frame, so a purchase in BuyButton shows up without any explicit redraw.
        TotalCoins.text = Coins.ToString();
        // These settings are reapplied every frame at index 0, whatever the PlayerPrefs keys hold.
        if (CarCounter == 0)
        {

            PreviousButton.SetActive(false);
            PriceBox.SetActive(false);
            SelectBtn.SetActive(true);
            BuyBtn.SetActive(false);
        }
        else
        {
            PreviousButton.SetActive(true);

        }

        // Hiding Next at 7 stops changecar from stepping to index 8.
        if (CarCounter == 7)
        {
            NextButton.SetActive(false);
        }
        else
        {
            NextButton.SetActive(true);
        }

    }


    /// <summary>
    /// Expects "Next" or "Prev"; any other string changes nothing. It relies on Update hiding the
    /// buttons at 0 and 7 to keep the index in range. Example: at 2 with "Next", car 2 is hidden,
    /// car 3 is shown, CarCounter becomes 3, and if "buyCar3" is absent the Buy button appears with
    /// price 3000.
    /// </summary>
    public void changecar(string action)
    {


        if (action == "Next")
        {
            // Clears any earlier not-enough-money message when the player moves to another car.
            NoMoney.text = " ";
            PlayerCar[CarCounter].SetActive(false);
            PlayerCar[CarCounter + 1].SetActive(true);
            CarCounter++;

            // Ownership is judged only by whether the key exists, not by its stored value.
            if (PlayerPrefs.HasKey("buyCar" + CarCounter) == false)
            {
                SelectBtn.SetActive(false);
                BuyBtn.SetActive(true);
                PriceBox.SetActive(true);
                Prices.text = PlayerCarPrices[CarCounter].ToString();
            }
            else
            {
                SelectBtn.SetActive(true);
                BuyBtn.SetActive(false);
                PriceBox.SetActive(false);
            }

        }

        if (action == "Prev")
        {
            NoMoney.text = " ";
            PlayerCar[CarCounter].SetActive(false);
            PlayerCar[CarCounter - 1].SetActive(true);
            CarCounter -= 1;
            // Stepping back to 0 may show the buy controls here, but Update switches them back to
            // Select on the next frame.
            if (PlayerPrefs.HasKey("buyCar" + CarCounter) == false)
            {
                SelectBtn.SetActive(false);
                BuyBtn.SetActive(true);
                PriceBox.SetActive(true);
                Prices.text = PlayerCarPrices[CarCounter].ToString();
            }
            else
            {
                SelectBtn.SetActive(true);
                BuyBtn.SetActive(false);
                PriceBox.SetActive(false);
            }

        }

    }//function end








    /// <summary>
    /// The loop runs the body once when the stored "CarSelected" value lies between 0 and Length-1,
    /// and the missing-key default of 0 matches. If the stored value is out of range, nothing
    /// happens. Example: stored 3 with eight cars matches at i=3, then CarCounter is saved and the
    /// level panel opens.
    /// </summary>
    public void SelectButton()
    {

        for (int i = 0; i < PlayerCar.Length; i++)
        {
            if (PlayerPrefs.GetInt("CarSelected") == i)
            {
                carSelectionPanel.SetActive(false);
                LevelSelectionPanel.SetActive(true);
                PlayerPrefs.SetInt("CarSelected", CarCounter);
               
            }

        }
    }

    /// <summary>
    /// Each index from 1 to 7 costs 1000 times the index. The cost is deducted and written to
    /// PlayerPrefs together with "buyCar" plus the index.
    /// </summary>
    public void BuyButton()
    {
        if (CarCounter == 1)
        {
            // Example: 2500 coins at index 2 leaves 500 and records "buyCar2" = 1.
            if (Coins >= 1000)
            {
                PriceBox.SetActive(false);
                SelectBtn.SetActive(true);
                BuyBtn.SetActive(false);
                Coins = Coins - 1000;
                PlayerPrefs.SetInt("Coins", Coins);
                PlayerPrefs.SetInt("buyCar1", 1);
                BoughtCars = 1;
            }
            else
            {
                NoMoney.text = " Not Enough Money to Buy";
            }

        }
        else
        if (CarCounter == 2)
        {
            if (Coins >= 2000)
            {
                PriceBox.SetActive(false);
                SelectBtn.SetActive(true);
                BuyBtn.SetActive(false);
                BoughtCars = 2;
                Coins = Coins - 2000;
                PlayerPrefs.SetInt("Coins", Coins);
                PlayerPrefs.SetInt("buyCar2", 1);
            }
            else
            {
                NoMoney.text = " Not Enough Money to Buy";
            }

        }
        else
        if (CarCounter == 3)
        {
            if (Coins >= 3000)
            {
                PriceBox.SetActive(false);
                SelectBtn.SetActive(true);
                BuyBtn.SetActive(false);
                BoughtCars = 3;
                Coins = Coins - 3000;
                PlayerPrefs.SetInt("Coins", Coins);
                PlayerPrefs.SetInt("buyCar3", 1);
            }
            else
            {
                NoMoney.text = " Not Enough Money to Buy";
            }

        }
        else
        if (CarCounter == 4)
        {
            if (Coins >= 4000)
            {
                PriceBox.SetActive(false);
                SelectBtn.SetActive(true);
                BuyBtn.SetActive(false);
                BoughtCars = 4;
                Coins = Coins - 4000;
                PlayerPrefs.SetInt("Coins", Coins);
                PlayerPrefs.SetInt("buyCar4", 1);
            }
            else
            {
                NoMoney.text = " Not Enough Money to Buy";
            }

        }
        else
        if (CarCounter == 5)
        {
            if (Coins >= 5000)
            {
                PriceBox.SetActive(false);
                SelectBtn.SetActive(true);
                BuyBtn.SetActive(false);
                BoughtCars = 5;
                Coins = Coins - 5000;
                PlayerPrefs.SetInt("Coins", Coins);
                PlayerPrefs.SetInt("buyCar5", 1);
            }
            else
            {
                NoMoney.text = " Not Enough Money to Buy";
            }
        }
        else
        if (CarCounter == 6)
        {
            if (Coins >= 6000)
            {
                PriceBox.SetActive(false);
                SelectBtn.SetActive(true);
                BuyBtn.SetActive(false);
                BoughtCars = 6;
                Coins = Coins - 6000;
                PlayerPrefs.SetInt("Coins", Coins);
                PlayerPrefs.SetInt("buyCar6", 1);
            }
            else
            {
                NoMoney.text = " Not Enough Money to Buy";
            }
        }
        else
        if (CarCounter == 7)
        {
            if (Coins >= 7000)
            {
                PriceBox.SetActive(false);
                SelectBtn.SetActive(true);
                BuyBtn.SetActive(false);
                BoughtCars = 7;
                Coins = Coins - 7000;
                PlayerPrefs.SetInt("Coins", Coins);
                PlayerPrefs.SetInt("buyCar7", 1);
            }
            else
            {
                NoMoney.text = " Not Enough Money to Buy";
            }
        }
        else
        {
            BuyBtn.SetActive(true);
            SelectBtn.SetActive(false);
            PriceBox.SetActive(true);
        }


    }//func

    /// <summary>
    /// Reverses the panel swap made by SelectButton. The stored "CarSelected" value stays as it is.
    /// </summary>
    public void backButton()
    {
        carSelectionPanel.SetActive(true);
        LevelSelectionPanel.SetActive(false);

    }

    public void BackToMenu()
    {
        // Loads the scene at build index 0.
        SceneManager.LoadScene(0);
    }


    IEnumerator LoadingScreen(int index)
    {

        AsyncOperation async = SceneManager.LoadSceneAsync(index);

        LoadingScreenPanel.SetActive(true);


        while (!async.isDone)
        {
            // Unity reports progress up to 0.9 until the scene activates, so dividing by 0.9 maps
            // it onto 0 to 1. Example: 0.45 becomes 0.5 and shows "50%".
            LoadingImage.fillAmount = Mathf.Clamp01(async.progress / .9f);
            loadingText.text = (LoadingImage.fillAmount * 100).ToString("0") + "%";
           
            // Waits one frame before updating the bar again.
            yield return null;
        }



    }





    /// <summary>
    /// The index is a build index, passed through to LoadSceneAsync.
    /// </summary>
    public void LevelSelection(int index)
    {
        StartCoroutine(LoadingScreen(index));
    }




}//class end
