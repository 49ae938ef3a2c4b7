/*
 * Provides one shared static stack of Hashtables; instances of the class hold no state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameStack {
	
	public static Stack<Hashtable> stack = new Stack<Hashtable>();
	
	public GameStack()
	{}
}
