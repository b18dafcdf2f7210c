// Names are the scene names given to BCSceneManager.
public enum SceneList {
	Base,
	Permission,
	Login,
	Main,
	Wait,
	Choice,
	Story,
	Club,
	Album,
	EndingChoice,
	Test
}
