// Stand-in for DOTween: the code only imports its namespace.
namespace DG.Tweening
{
}
