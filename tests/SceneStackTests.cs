/*
 * Walks BCSceneManager's stack through replace, push, pop-to-name and pop. At each step it checks
 * the current and previous scene names, which names the stack holds, and which scene GameObjects
 * can be found and are active.
 */
using UnityEngine;
using Xunit;

public class SceneStackTests : GameFixture
{
	static string Current()
	{
		return BCSceneManager.Instance.CurrentScene().name;
	}

	[Fact]
	public void StartReachesPermissionAndTheStackAnswersAsStoryExpects()
	{
		Player.Game.Start();
		EngineLoop.Run(5f);
		Assert.Equal("Permission", Current());

		BCSceneManager m = BCSceneManager.Instance;
		m.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.Main.ToString());
		m.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.Wait.ToString());
		m.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.Album.ToString());
		EngineLoop.Run(0.5f);
		Assert.Equal("Album", Current());
		Assert.Equal("Wait", m.PreScene().name);
		Assert.True(m.IsContainsScene("Wait"));
		Assert.False(m.IsContainsScene("Permission"));
		// Wait stays on the stack under Album, yet its GameObject is not found, because
		// GameObject.Find returns only active objects and a covered scene is inactive.
		Assert.Null(GameObject.Find("Wait"));

		// The top bar's back leaves a pushed scene for the one below it.
		Player.Commands.Click("OnClickBtBack");
		EngineLoop.Run(0.5f);
		Assert.Equal("Wait", Current());
		Assert.True(GameObject.Find("Wait").activeSelf);
		m.Action(BCSceneManager.ACTION.ACTION_PUSH, SceneList.Album.ToString());
		EngineLoop.Run(0.5f);

		// Story.cs: back to Wait when it is on the stack, else a replace.
		m.Action(BCSceneManager.ACTION.ACTION_POPFORNAME, SceneList.Wait.ToString());
		EngineLoop.Run(0.5f);
		Assert.Equal("Wait", Current());
		Assert.True(GameObject.Find("Wait").activeSelf);
		Assert.Null(GameObject.Find("Album"));

		m.Action(BCSceneManager.ACTION.ACTION_POP);
		EngineLoop.Run(0.5f);
		Assert.Equal("Main", Current());
		// With only Main left, the back button has nothing below to return to and keeps Main
		// current.
		Assert.Single(m.sceneStack);
		Player.Commands.Click("OnClickBtBack");
		EngineLoop.Run(0.5f);
		Assert.Equal("Main", Current());

		m.Action(BCSceneManager.ACTION.ACTION_REPLACE, SceneList.EndingChoice.ToString());
		EngineLoop.Run(0.5f);
		Assert.Equal("EndingChoice", Current());
		Assert.Single(m.sceneStack);
		// A replace swaps the single stack entry, so Main's object is gone rather than hidden.
		Assert.Null(GameObject.Find("Main"));
	}
}
