/*
 * Concrete selector node bound to RoundManager, adding no behaviour of its own.
 */
using UnityEngine;

public class Selector_Round : Selector<RoundManager> {

}
