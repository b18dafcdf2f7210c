// Stand-in for NGUI's UIBasicSprite: the common base of UISprite and UI2DSprite.
public abstract class UIBasicSprite : UIWidget {
}
