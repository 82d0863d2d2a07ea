using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the game state and shows its screen: the menu, the round, or the stats at the round's end.
/// </summary>
public class UIManager : MonoBehaviour
{
	public static UIManager instance;
	public Global.gameState currentGameState;

	public GameObject menuPanel;
	public GameObject statsPanel;
	public Text statsText;

	void Awake()
	{
		if (!instance) {
			instance = this;
		}
	}
	public void Init()
	{
		EventManager.startListening ("GameStateMenu", menuState);
		EventManager.startListening ("GameStateGame", gameState);
		EventManager.startListening ("GameStateStats", statsState);
	}
	public void menuState()
	{
		currentGameState = Global.gameState.MENU;
		menuPanel.SetActive (true);
		statsPanel.SetActive (false);
	}
	void gameState()
	{
		currentGameState = Global.gameState.GAME;
		menuPanel.SetActive (false);
		statsPanel.SetActive (false);
		SoundManager.instance.CalloutBeginning ();
	}
	void statsState()
	{
		currentGameState = Global.gameState.STATS;
		GameManager manager = GameManager.instance;
		statsText.text = "Round " + manager.currentRound + "  Points " + manager.points + "  Strikes " + manager.strikes;
		if (manager.gameover) 
		{
			statsText.text += "  GAME OVER";
		}
		statsPanel.SetActive (true);
		SoundManager.instance.CalloutEnd ();
	}
	/// <summary>
	/// The Play and Next buttons both start the next round.
	/// </summary>
	public void NewRoundPressed()
	{
		EventManager.triggerEvent ("newRound");
	}
}
