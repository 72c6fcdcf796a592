using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Base of the overlays: Escape calls onEscape, and the overlay scales in and out over tweenTime.
/// </summary>
public class BBaseOverlay : MonoBehaviour
{
    [SerializeField]
    protected float tweenTime = 0.3f;

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            onEscape();
        }
    }

    protected virtual void onEscape()
    {
    }

    protected void animateInScale()
    {
        transform.localScale = Vector3.zero;
        transform.DOScale(Vector3.one, tweenTime);
    }

    protected Tweener animateOutScale()
    {
        return transform.DOScale(Vector3.zero, tweenTime);
    }

    protected void GoToTitle()
    {
        SceneManager.LoadScene("Title");
    }
}
