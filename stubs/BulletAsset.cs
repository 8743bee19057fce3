// Stand-in for the bullet-camera asset: its bullets call OnHit on the AS_BulletHiter they hit, with
// the hit and the bullet (whether it struck the head).
using UnityEngine;

public class AS_BulletHiter : MonoBehaviour
{
    public virtual void OnHit(RaycastHit hit, AS_Bullet bullet) { }
}

public class AS_Bullet
{
    public bool head;
}
