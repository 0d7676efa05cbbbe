/*
 * Pooled effect that tweens a role sprite from one world position to another. When the tween ends
 * it hides itself, returns to ReturnHomeMgr's pool and raises OnBackHome with the index passed to
 * Play. An id of zero or less plays nothing.
 */
using UnityEngine;

public class ReturnHomeComponent : MonoBehaviour
{
    public UISprite sp;
    public TweenPosition tp;
    int ind;

    public void Play(Vector3 from, Vector3 to, int id, int _ind)
    {
        if (id <= 0)
            return;
        ind = _ind;
        gameObject.transform.position = from;
        tp.from = from;
        tp.to = to;
        UtilsNGUI.SetSprite(sp, "role_"+id);
        UtilsGameObject.SetActive(gameObject, true);
        UtilsNGUI.PlayTween(tp);
    }

    void Start()
    {
        UtilsNGUI.SetTweenFinishEvent(tp, l =>
          {
              UtilsGameObject.SetActive(gameObject, false);
              SingerObject<ReturnHomeMgr>.inst.returnPool(this);
              UtilsEvent.Excute(SingerObject<ReturnHomeMgr>.inst.OnBackHome,ind);
          });
        tp.worldSpace = true;
    }
}
