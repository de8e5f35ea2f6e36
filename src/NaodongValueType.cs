/// <summary>
/// What a dug naodong tile adds, the "add_type" column of the naodong table; Next (the gate) adds nothing.
/// </summary>
public enum NaodongValueType
{
	Next,
	Wisdom,
	IQ,
	EQ,
	Imagination,
	Memory,
	Stamination,
	RoundIQ,
	RoundEQ,
	RoundImagination,
	RoundMemory,
	RoundStamination
}
