/*
 * Enumerations for gender, resource flow, progression status and error severity. Each member
 * carries a StringValue attribute giving the text that stands for it; the gender strings are
 * lowercase, while the other enums use capitalized words.
 */
#region


#endregion

namespace GameAnalyticsSDK
{
	public enum GAGender
	{
		[StringValue("undefined")]
		Undefined,

		[StringValue("male")]
		male,

		[StringValue("female")]
		female
	}

	public enum GAResourceFlowType
	{
		[StringValue("Undefined")]
		Undefined,

		[StringValue("Source")]
		Source,

		[StringValue("Sink")]
		Sink
	}

	public enum GAProgressionStatus
	{
		[StringValue("Undefined")]
		Undefined,

		[StringValue("Start")]
		Start,

		[StringValue("Complete")]
		Complete,

		[StringValue("Fail")]
		Fail
	}

    public enum GAErrorSeverity
    {
        [StringValue("Debug")]
        Undefined,

        [StringValue("Debug")]
        Debug,

        [StringValue("Info")]
        Info,

        [StringValue("Warning")]
        Warning,

        [StringValue("Error")]
        Error,

        [StringValue("Critical")]
        Critical
    }
}
