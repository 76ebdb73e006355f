// The start: does the engine's part for the garage screen. It builds the scene's objects, starts
// NewGarageScript through the engine stand-in's frame loop and hands it one click a line from
// standard input: Next, Prev, Buy, Select, Back, Menu or Level N.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main() => Run(Console.In, Console.Out);

    /// <summary>Builds the garage screen's objects as the scene holds them, starts the script and runs one frame.</summary>
    public static NewGarageScript OpenGarage()
    {
        var garage = new NewGarageScript
        {
            PlayerCar = Enumerable.Range(0, 8).Select(i => Object("Car" + i, i == 0)).ToArray(),
            NextButton = Object("Next"),
            PreviousButton = Object("Previous"),
            PriceBox = Object("PriceBox"),
            BuyBtn = Object("Buy"),
            SelectBtn = Object("Select"),
            carSelectionPanel = Object("CarSelectionPanel"),
            LevelSelectionPanel = Object("LevelSelectionPanel", false),
            LoadingScreenPanel = Object("LoadingScreenPanel", false),
            Prices = new Text(),
            TotalCoins = new Text(),
            NoMoney = new Text(),
            loadingText = new Text(),
            LoadingImage = new Image(),
        };
        Engine.Open(garage);
        Engine.Frame();
        return garage;
    }

    public static void Run(TextReader input, TextWriter output)
    {
        var garage = OpenGarage();
        output.WriteLine(Screen(garage));
        for (var line = input.ReadLine(); line != null; line = input.ReadLine())
        {
            var click = Click(garage, line.Trim());
            if (click == null)
            {
                output.WriteLine($"\"{line}\" is no button");
                continue;
            }
            var (button, handler) = click.Value;
            if (!button.activeSelf)
            {
                output.WriteLine($"{button.name} is hidden: \"{line}\" does nothing");
                continue;
            }
            handler();
            do
            {
                Engine.Frame();
                output.WriteLine(Screen(garage));
            } while (garage.LoadingScreenPanel.activeSelf && SceneManager.LoadedScene < 0);
            if (SceneManager.LoadedScene >= 0)
            {
                output.WriteLine($"scene {SceneManager.LoadedScene} loaded");
                return;
            }
        }
    }

    /// <summary>The object that must be shown for the click to reach it, and the handler it calls.</summary>
    static (GameObject, Action)? Click(NewGarageScript garage, string word)
    {
        if (word.StartsWith("Level ") && int.TryParse(word.Substring(6), out var level))
            return (garage.LevelSelectionPanel, () => garage.LevelSelection(level));
        return word switch
        {
            "Next" => (garage.NextButton, () => garage.changecar("Next")),
            "Prev" => (garage.PreviousButton, () => garage.changecar("Prev")),
            "Buy" => (garage.BuyBtn, garage.BuyButton),
            "Select" => (garage.SelectBtn, garage.SelectButton),
            "Back" => (garage.LevelSelectionPanel, garage.backButton),
            "Menu" => (garage.carSelectionPanel, garage.BackToMenu),
            _ => null,
        };
    }

    static string Screen(NewGarageScript garage)
    {
        var objects = garage.PlayerCar.Concat(new[] { garage.NextButton, garage.PreviousButton, garage.PriceBox,
            garage.BuyBtn, garage.SelectBtn, garage.carSelectionPanel, garage.LevelSelectionPanel, garage.LoadingScreenPanel });
        return $"coins: {garage.TotalCoins.text} | price: {garage.Prices.text} | no money: {garage.NoMoney.text}"
            + $" | loading: {garage.loadingText.text} | shown: {string.Join(" ", objects.Where(o => o.activeSelf).Select(o => o.name))}";
    }

    static GameObject Object(string name, bool shown = true)
    {
        var gameObject = new GameObject(name);
        gameObject.SetActive(shown);
        return gameObject;
    }
}
