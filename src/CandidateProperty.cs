/// <summary>
/// The three stats of a class-cadre candidate, in the order of candidate's *_add values and Panel_candidate.property.
/// </summary>
public enum CandidateProperty
{
	masses,
	moral,
	relation
}
