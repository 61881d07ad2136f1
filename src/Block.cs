using UnityEngine;

/// <summary>
/// A puzzle block; its type (one of Global.Puzzle.MAX_BLOCK_TYPES) picks the booster it fills.
/// </summary>
public class Block
{
	public enum Type {
		Red, Green, Blue,
	}
}
