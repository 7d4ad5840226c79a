/*
 * Holds a scoreFa Transform set in the inspector; its Start, Update and OnEnable methods have
 * empty bodies.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreEvent : MonoBehaviour
{
    public Transform scoreFa;

    void Start()
    {

    }

    void Update()
    {

    }

    private void OnEnable()
    {

    }
}
