/*
 * Concrete parallel node bound to RoundManager, adding no behaviour of its own.
 */
using UnityEngine;

public class Parallel_Round : Parallel<RoundManager> {

}
