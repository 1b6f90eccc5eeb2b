// Starts the game and turns typed lines into input; prints a status line after each.
using System;
using System.Linq;
using TMPro;
using UnityEngine;

ClickGameScene.Register();
ClickGameScene.Build();
Host.RunFrame();
Console.WriteLine("Commands: tap [N], wait S, click NAME, text NAME, key escape, away S, quit");
// Index into Host.openedUrls of the first address not yet printed; PrintStatus moves it forward,
// so each opened address is printed once.
int urlsShown = 0;
string line;
// The loop ends at the end of input or once Host.quitRequested is set. A quit command still gets
// its status line printed before the condition is checked again.
while (!Host.quitRequested && (line = Console.ReadLine()) != null)
{
	string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
	if (words.Length == 0) { continue; }
	// With a one-word line, arg is null. In that case tap makes one touch, while wait and away
	// pass null to float.Parse, which throws.
	string arg = words.Length > 1 ? words[1] : null;
	switch (words[0])
	{
		case "tap":
			// one touch a frame
			for (int i = arg == null ? 1 : int.Parse(arg); i > 0; i--)
			{
				ClickGameScene.TouchDirt();
				Host.RunFrame();
			}
			break;
		case "wait":
			Host.RunSeconds(float.Parse(arg));
			break;
		case "click":
			GameObject target = GameObject.Find(arg);
			if (target == null || target.GetComponent<tk2dUIItem>() == null) { Console.WriteLine("no button " + arg); break; }
			Host.SetMousePosition(target.transform.position);
			target.GetComponent<tk2dUIItem>().SimulateClick();
			Host.RunFrame();
			break;
		case "text":
			// If several labels share the name, LastOrDefault takes the last one FindAll returns.
			TextMeshPro label = Host.FindAll<TextMeshPro>().LastOrDefault(t => t.name == arg);
			Console.WriteLine(label == null ? "no label " + arg : arg + ": " + label.text);
			break;
		// Any key command presses Escape; the word after key is not read.
		case "key":
			Host.PressKey(KeyCode.Escape);
			Host.RunFrame();
			break;
		case "away":
			Host.Away(float.Parse(arg));
			Host.RunFrame();
			break;
		case "quit":
			Application.Quit();
			break;
		default:
			Console.WriteLine("unknown command " + words[0]);
			break;
	}
	// Runs after every non-empty line, unknown commands included.
	PrintStatus();
}
// leaving the game pauses it, as the phone does, which saves it
Host.Pause(true);

void PrintStatus()
{
	PlayerDataManager data = PlayerDataManager.Instance;
	DirtLayerLogic layer = ClickGame.Instance.dirtLayerLogic;
	string open = string.Join(", ", Host.FindAll<PopupBase>().Select(p => p.GetType().Name));
	Console.WriteLine("layer " + ClickGame.Instance.curLayerId + " hp " + layer.hp.SpecialFormat() + "/" + layer.maxHp.SpecialFormat()
		+ " | coins " + data.coins.SpecialFormat() + " | diamonds " + data.diamonds.SpecialFormat()
		+ " | away coins " + data.pendingAwayCoins.SpecialFormat() + " | open: " + (open.Length == 0 ? "nothing" : open));
	// Prints only the addresses added since the previous call.
	for (; urlsShown < Host.openedUrls.Count; urlsShown++) { Console.WriteLine("opened " + Host.openedUrls[urlsShown]); }
}
