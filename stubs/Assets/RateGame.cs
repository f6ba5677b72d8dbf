// Stand-in for the rating-popup asset that GameManager holds; no member of it is called.
using UnityEngine;

public class RateGame : MonoBehaviour { }
