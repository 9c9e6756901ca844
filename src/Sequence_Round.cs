/*
 * Concrete sequence node bound to RoundManager, adding no behaviour of its own.
 */
using UnityEngine;

public class Sequence_Round : Sequence<RoundManager> {

}
