/*
 * Caches its Animator and bulletkontrol, plays animation at a random speed between 0.7 and 1.5,
 * and clears araver four seconds later; Kos switches to the Run state.
 */
using UnityEngine;
public class yuru : MonoBehaviour
{
    
    public GameObject []pos;
    bool araver;
    bool yukselt;
    float speed;
    public string blg;
    bulletkontrol bulletSCR;
    Animator anim;
    public GameObject setlookPos;
    void Start()
    {
        anim = GetComponent<Animator>();
        bulletSCR = GetComponent<bulletkontrol>();
        speed = Random.Range(0.7f, 1.5f);
        anim.speed = speed;
        araver = true;
        // Invoke finds arabitti by its name string, so renaming that method stops this timer.
        Invoke("arabitti", 4f);
    }
 
    public void Kos()
    {
        print("Kos");
        // Replaces the random speed set in Start with a fixed 2.
        anim.speed = 2;
        anim.SetBool("Run",true);
    }
    void arabitti()
    {
        araver = false;
    }
   
   public void oldur2()
    {


    }


}
