/*
 * Small shared helpers of the sheep game: the gender marks that SheepFunction appends to names.
 */
public static class HelperFunction {
	public const string MaleGenderStr = "♂";
	public const string FeMaleGenderStr = "♀";
}
