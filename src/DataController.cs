using UnityEngine;

public class DataController : MonoBehaviour
{
    public bool showRatingScreen;
    public int CurrentTest;

    [SerializeField]
    public Data data;
    [SerializeField]
    public DataResults dataResults;

    void Awake()
    {
        // Increments on every Awake of this component, including each load of a scene that
        // contains it.
        dataResults.TimesLaunched++; // adds one each time the app is launched, never resets;
        Debug.Log("TimesLaunched : " + dataResults.TimesLaunched);
    }

    private void Start()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    private void Update()
    {

    }
}
