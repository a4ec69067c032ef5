using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Widget taps, widget tweens and the billing SDK's unpaid answer, through the game's own scripts.
public class ToolkitTests
{
	static List<string> Prefs()
	{
		return PlayerPrefs.All.Select(kv => kv.Key + "=" + kv.Value).OrderBy(s => s).ToList();
	}

	[Fact]
	public void StorePackTapReachesItsBuyHandlerAndTheUnpaidAnswerChangesNothing()
	{
		var r = new Runner(output: _ => { });
		r.Start();
		r.Exec("scene MainMenu_Store");
		r.Exec("wait 1");
		var before = Prefs();
		r.Exec("click Button-Pack2");
		r.Exec("wait 0.2");
		Assert.Contains("DXCmBilling: product 2 -> Button-Pack2.BuyProp2Complete(\"2\")", r.Lines);
		Assert.Equal(before, Prefs());
		Assert.Contains("Player1_Prop2=3", before);
	}

	[Fact]
	public void BattlePropWithNoneLeftAsksBillingAndGetsNothing()
	{
		var r = new Runner(output: _ => { });
		PlayerPrefs.SetInt("Player1_FirstPlay", 1);   // no help pages over the battle
		r.Exec("scene MainGame");
		r.Exec("wait 1");
		var before = Prefs();
		r.Exec("click Weapon-Grenade");
		r.Exec("wait 0.2");
		Assert.Contains("DXCmBilling: product 3 -> Weapon-Grenade.BuyProp3Complete(\"2\")", r.Lines);
		Assert.Equal(before, Prefs());
		Assert.Contains("props: grenade 0  mine 0  bombing 0", r.State());
	}

	[Fact]
	public void FieldSwipeTweensThePagesAndEndsInIsOverAni()
	{
		var r = new Runner(output: _ => { });
		r.Start("MainMenu_Field");
		r.Exec("wait 1");
		MovePage mp = Engine.Objects.First(g => g.name == "FieldPages").GetComponent<MovePage>();
		Vector2 slot1 = mp.pageObjs[1].Location;
		Assert.EndsWith("/faleld-guard-1", mp.fieldMaterials[0].mainTexture.name);
		r.Exec("drag 600 250 500 250");   // one swipe left: the ring turns back one page, 1 wraps to 12
		Assert.Equal(slot1, mp.pageObjs[0].Location);
		Assert.EndsWith("/faleld-guard-12", mp.fieldMaterials[0].mainTexture.name);
	}
}
