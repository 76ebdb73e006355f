using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in's state is static, so the tests run one at a time, each in an empty working directory.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GarageTests
{
    public GarageTests()
    {
        Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
    }

    /// <summary>
    /// The frame after the handler gives Update, pending scene loads and coroutines their turn
    /// before the caller asserts.
    /// </summary>
    static void Click(System.Action handler)
    {
        handler();
        Engine.Frame();
    }

    /// <summary>
    /// Indexes of the active car objects, e.g. { 1 } after one Next from car 0.
    /// </summary>
    static int[] ShownCars(NewGarageScript garage) =>
        Enumerable.Range(0, garage.PlayerCar.Length).Where(i => garage.PlayerCar[i].activeSelf).ToArray();

    [Fact]
    public void OpeningShowsSavedCoinsOnCarZero()
    {
        PlayerPrefs.SetInt("Coins", 3000);
        // Both values are set wrong on purpose: CarCounter is static and outlives a garage, so the
        // test expects Start to put timeScale back to 1 and CarCounter back to 0.
        Time.timeScale = 0;
        NewGarageScript.CarCounter = 5;
        var garage = Program.OpenGarage();
        Assert.Equal("3000", garage.TotalCoins.text);
        Assert.Equal(new[] { 0 }, ShownCars(garage));
        Assert.True(garage.SelectBtn.activeSelf);
        Assert.False(garage.PreviousButton.activeSelf || garage.BuyBtn.activeSelf || garage.PriceBox.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0, NewGarageScript.CarCounter);
    }

    [Fact]
    public void BrowsingShowsOneCarWithItsPriceOrSelect()
    {
        // Only car 2 is marked bought, so car 1 should show Buy and its price while car 2 shows
        // Select.
        PlayerPrefs.SetInt("buyCar2", 1);
        var garage = Program.OpenGarage();
        Click(() => garage.changecar("Next"));
        Assert.Equal(new[] { 1 }, ShownCars(garage));
        Assert.True(garage.BuyBtn.activeSelf && garage.PriceBox.activeSelf && garage.PreviousButton.activeSelf);
        Assert.False(garage.SelectBtn.activeSelf);
        Assert.Equal("1000", garage.Prices.text);
        Click(() => garage.changecar("Next"));
        Assert.True(garage.SelectBtn.activeSelf);
        Assert.False(garage.BuyBtn.activeSelf || garage.PriceBox.activeSelf);
        // Five more Next clicks take car 2 to car 7, the last of the eight cars OpenGarage builds,
        // where Next is expected to hide.
        for (var car = 3; car <= 7; car++) Click(() => garage.changecar("Next"));
        Assert.Equal(new[] { 7 }, ShownCars(garage));
        Assert.False(garage.NextButton.activeSelf);
        // Seven Prev clicks walk back from 7 to 0.
        for (var car = 6; car >= 0; car--) Click(() => garage.changecar("Prev"));
        Assert.Equal(new[] { 0 }, ShownCars(garage));
        Assert.False(garage.PreviousButton.activeSelf);
        Assert.True(garage.NextButton.activeSelf);
    }

    [Fact]
    public void BuyingChargesThePriceOnlyWhenTheCoinsReach()
    {
        // 1000 equals the price expected for car 1, so the first purchase leaves 0 coins and the
        // second, on car 2, must be refused without changing the saved coins or writing buyCar2.
        PlayerPrefs.SetInt("Coins", 1000);
        var garage = Program.OpenGarage();
        Click(() => garage.changecar("Next"));
        Click(garage.BuyButton);
        Assert.Equal("0", garage.TotalCoins.text);
        Assert.Equal(0, PlayerPrefs.GetInt("Coins"));
        Assert.True(PlayerPrefs.HasKey("buyCar1"));
        Assert.True(garage.SelectBtn.activeSelf);
        Click(() => garage.changecar("Next"));
        Click(garage.BuyButton);
        Assert.Equal(" Not Enough Money to Buy", garage.NoMoney.text);
        Assert.Equal(0, PlayerPrefs.GetInt("Coins"));
        Assert.False(PlayerPrefs.HasKey("buyCar2"));
    }

    [Fact]
    public void SelectingSavesTheCarOnScreenAndOpensLevels()
    {
        PlayerPrefs.SetInt("buyCar3", 1);
        var garage = Program.OpenGarage();
        for (var car = 1; car <= 3; car++) Click(() => garage.changecar("Next"));
        Click(garage.SelectButton);
        Assert.Equal(3, PlayerPrefs.GetInt("CarSelected"));
        Assert.True(garage.LevelSelectionPanel.activeSelf);
        Assert.False(garage.carSelectionPanel.activeSelf);
    }

    [Fact]
    public void BackFromLevelsShowsCarSelection()
    {
        var garage = Program.OpenGarage();
        Click(garage.SelectButton);
        Click(garage.backButton);
        Assert.True(garage.carSelectionPanel.activeSelf);
        Assert.False(garage.LevelSelectionPanel.activeSelf);
    }

    [Fact]
    public void BackToMenuLoadsSceneZero()
    {
        var garage = Program.OpenGarage();
        Click(garage.BackToMenu);
        Assert.Equal(0, SceneManager.LoadedScene);
    }

    [Fact]
    public void PickingALevelFillsTheBarThenLoadsIt()
    {
        var garage = Program.OpenGarage();
        garage.LevelSelection(2);
        Assert.True(garage.LoadingScreenPanel.activeSelf);
        var fill = garage.LoadingImage.fillAmount;
        while (fill < 1)
        {
            Engine.Frame();
            Assert.True(garage.LoadingImage.fillAmount > fill);
            fill = garage.LoadingImage.fillAmount;
            Assert.Equal((fill * 100).ToString("0") + "%", garage.loadingText.text);
            Assert.Equal(-1, SceneManager.LoadedScene);
        }
        Assert.Equal("100%", garage.loadingText.text);
        // The scene is expected to load only on a frame after the bar shows 100%.
        Engine.Frame();
        Assert.Equal(2, SceneManager.LoadedScene);
    }

    [Fact]
    public void OnlyNextAndPrevChangeTheCar()
    {
        var garage = Program.OpenGarage();
        // Lower-case "next" should match neither direction, leaving car 0 on screen.
        Click(() => garage.changecar("next"));
        Assert.Equal(0, NewGarageScript.CarCounter);
        Assert.Equal(new[] { 0 }, ShownCars(garage));
    }

    [Fact]
    public void BoughtCarStaysOwnedInAFreshGarage()
    {
        PlayerPrefs.SetInt("Coins", 1500);
        var garage = Program.OpenGarage();
        Click(() => garage.changecar("Next"));
        Click(garage.BuyButton);
        // Reopening runs Start on a new garage, so only PlayerPrefs.txt can carry the 500 coins
        // and buyCar1 across.
        Click(garage.BackToMenu);
        garage = Program.OpenGarage();
        Assert.Equal("500", garage.TotalCoins.text);
        Click(() => garage.changecar("Next"));
        Assert.True(garage.SelectBtn.activeSelf);
        Assert.False(garage.BuyBtn.activeSelf);
    }

    [Fact]
    public void SavedCarOutsideTheGarageKeepsLevelsClosed()
    {
        // 8 is one past the last car index, 7.
        PlayerPrefs.SetInt("CarSelected", 8);
        var garage = Program.OpenGarage();
        Click(garage.SelectButton);
        Assert.True(garage.carSelectionPanel.activeSelf);
        Assert.False(garage.LevelSelectionPanel.activeSelf);
    }

    [Fact]
    public void StartPassesOnlyClicksOnShownButtons()
    {
        PlayerPrefs.SetInt("Coins", 1000);
        var output = new StringWriter();
        Program.Run(new StringReader("Prev\nLevel 1\nHorn\nNext\nBuy\nSelect\nLevel 1\nNext\n"), output);
        var lines = output.ToString().TrimEnd().Split('\n');
        Assert.StartsWith("Previous is hidden", lines[1]);
        Assert.StartsWith("LevelSelectionPanel is hidden", lines[2]);
        Assert.Contains("is no button", lines[3]);
        Assert.Equal("scene 1 loaded", lines.Last().Trim());
        Assert.Equal(1, PlayerPrefs.GetInt("CarSelected"));
    }
}
