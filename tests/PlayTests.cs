using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests : GameTest
{
	[Fact]
	public void GoButtonStartsTheLevel()
	{
		Run("load World1Level1", "frames 2");
		Assert.False(Get<Canvas>("HUDCanvas/CtrlButtonsR").enabled);
		Run("click HUDCanvas/GoButton", "seconds 1.6");
		Assert.True(Printed("sound TempAudio: start1") || Printed("sound TempAudio: start2"));
		Assert.True(Rabbit.isGameStart);
		Assert.True(Get<Canvas>("HUDCanvas/CtrlButtonsR").enabled);
		Run("seconds 1");
		Assert.True(Obj("rabbit").transform.position.x > 1);
		Assert.Equal(Obj("rabbit").transform.position.x + 1, Camera.main.transform.position.x, 1);
		NoErrors();
	}
}
