// Stand-in for NGUI's UISlider: a progress bar the player can drag (its value is UIProgressBar's).
public class UISlider : UIProgressBar {
}
