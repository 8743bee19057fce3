/*
 * A Unity component whose Start and OnTriggerEnter handlers take no action.
 */
using UnityEngine;
public class yolcuyolla : MonoBehaviour
{
    private void Start()
    {
     
    }
    void OnTriggerEnter(Collider other)
    {

    }
}
