using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudTests
{
	[Fact]
	public void GetNextFreeCarrotPatchGivesTheFirstUntargetedPatchElseATargetedOne()
	{
		MainLoop loop = null;
		List<CarrotPatch> patches = new List<CarrotPatch>();
		TestScene.Load(() =>
		{
			new GameObject("CarrotManager").AddComponent<CarrotManager>();
			for (int i = 0; i < 3; i++) { patches.Add(TestScene.CarrotPatch(new Vector3(100 * i, 0, 50)).GetComponent<CarrotPatch>()); }
			loop = new GameObject("MainLoop").AddComponent<MainLoop>();
		});
		EngineHost.Run(2);

		patches[0].isTargetted = true;
		Assert.Same(patches[1], loop.GetNextFreeCarrotPatch());

		patches[1].isTargetted = patches[2].isTargetted = true;
		Assert.Contains(loop.GetNextFreeCarrotPatch(), patches);
	}

	[Fact]
	public void AKillIconStepsThroughItsFramesBeforeANewIconIsAdded()
	{
		BunnyDeathCount count = null;
		List<Sprite> frames = new List<Sprite>();
		TestScene.Load(() =>
		{
			for (int i = 0; i < 3; i++) { frames.Add(Sprite.Create(new Texture(), new Rect(0, 0, 32, 32), Vector2.zero)); }
			count = new GameObject("Kills", typeof(RectTransform)).AddComponent<BunnyDeathCount>();
			count.container = new GameObject("Container", typeof(RectTransform));
			count.myIcon = TestScene.Prefab("Icon", typeof(RectTransform), typeof(Image));
			count.myAnimationSprites = frames;
		});
		EngineHost.Run(1);

		for (int i = 0; i < 3; i++) { count.AddDeathCounter(); }
		Assert.Single(count.myDeathCounters);
		Assert.Same(frames[2], count.myDeathCounters[0].myImage.sprite);

		count.AddDeathCounter();
		Assert.Equal(2, count.myDeathCounters.Count);
		Assert.Same(frames[0], count.myDeathCounters[1].myImage.sprite);
		Assert.Same(count.container.transform, count.myDeathCounters[1].mySprite.transform.parent);
	}
}
