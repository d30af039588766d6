/// <summary>
/// Ingredient measuring units: Spoon, Cup, Bowl or Piece, valued 0 to 3.
/// </summary>
public enum IngredientUnit
{
	Spoon,
	Cup,
	Bowl,
	Piece
}
