/// <summary>
/// Naodong tile kinds, the "type" column of the naodong table and the ids of naodong_type; 1 to 11 are plain tiles,
/// 21 to 26 special ones (22 the gate to the next level, 25 the resonance tile whose spine animations are "25_n").
/// </summary>
public enum NaodongType
{
	IQ = 1,
	Wisdom = 2,
	EQ = 3,
	Imagination = 4,
	Memory = 5,
	Next = 22,
	Same = 25
}
