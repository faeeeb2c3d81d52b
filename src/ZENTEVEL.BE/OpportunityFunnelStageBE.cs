/*
 * Pairs an opportunity funnel stage ID with its stage name.
 */
namespace ZENTEVEL.BE
{
    public class OpportunityFunnelStageBE
    {
        public int OpportunityFunnelStageID { get; set; }
        public string StageName { get; set; }
    }
}
