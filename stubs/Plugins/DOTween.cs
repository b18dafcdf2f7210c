// Stand-in for DOTween (Demigiant): the game only imports the namespace (`using DG.Tweening;`) and
// uses nothing from it.
namespace DG.Tweening {
}
