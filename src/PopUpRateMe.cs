/*
 * A Window with no behavior of its own, so it only reparents itself under the UI root on Awake.
 */
using UnityEngine;

public class PopUpRateMe : Window {

}
