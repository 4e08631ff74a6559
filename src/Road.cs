using UnityEngine;
/// <summary>
/// tfRevive is the transform kept for revive placement.
/// </summary>
public class Road : MonoBehaviour
{
    public Transform tfRevive;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
