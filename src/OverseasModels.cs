/*
 * Defines response shapes for overseas balance, present-balance, Nccs and Ccnl lookups. Each
 * carries rt_cd, msg_cd and msg1 beside one or two payload members. Every leaf value is a string,
 * including quantities, prices and rates, so callers convert them; with KV.D, for example,
 * "12,345.67" becomes 12345.67 and blank becomes 0. Lists and summary objects start initialized,
 * so a deserialized response that lacks a payload key still yields an empty list or an all-null
 * summary rather than null.
 */
using System.Collections.Generic;

namespace MiviVel
{
    public class OverseasBalanceResponse
    {
        public string rt_cd { get; set; }
        public string msg_cd { get; set; }
        public string msg1 { get; set; }
        /// <summary>
        /// output1 is a list of holdings and output2 a single summary. A deserializer that assigns
        /// an explicit JSON null would still replace the initial value with null, so only absent
        /// keys are covered.
        /// </summary>
        public List<OverseasHolding> output1 { get; set; } = new List<OverseasHolding>();
        public OverseasBalanceSummary output2 { get; set; } = new OverseasBalanceSummary();
    }

    public class OverseasHolding
    {
        public string ovrs_pdno { get; set; }
        public string ovrs_item_name { get; set; }
        public string ovrs_excg_cd { get; set; }
        public string ovrs_cblc_qty { get; set; }
        public string ord_psbl_qty { get; set; }
        public string pchs_avg_pric { get; set; }
        public string now_pric2 { get; set; }
        public string frcr_pchs_amt1 { get; set; }
        public string ovrs_stck_evlu_amt { get; set; }
        public string frcr_evlu_pfls_amt { get; set; }
        public string evlu_pfls_rt { get; set; }
    }

    public class OverseasBalanceSummary
    {
        public string frcr_pchs_amt1 { get; set; }
        public string tot_evlu_pfls_amt { get; set; }
        public string tot_pftrt { get; set; }
        public string ovrs_rlzt_pfls_amt { get; set; }
        public string ovrs_tot_pfls { get; set; }
        public string frcr_buy_amt_smtl1 { get; set; }
    }

    /// <summary>
    /// Here the list sits under output2 and the summary under output3, unlike
    /// OverseasBalanceResponse, so the two shapes cannot share mapping by member name.
    /// </summary>
    public class OverseasPresentBalanceResponse
    {
        public string rt_cd { get; set; }
        public string msg_cd { get; set; }
        public string msg1 { get; set; }
        public List<OverseasPresentBalanceCcy> output2 { get; set; } = new List<OverseasPresentBalanceCcy>();
        public OverseasPresentBalanceSummary output3 { get; set; } = new OverseasPresentBalanceSummary();
    }

    /// <summary>
    /// Holds one entry per currency, identified by crcy_cd; the amounts are text and need parsing
    /// before arithmetic.
    /// </summary>
    public class OverseasPresentBalanceCcy
    {
        public string crcy_cd { get; set; }
        public string frcr_dncl_amt_2 { get; set; }
        public string frcr_use_psbl_amt { get; set; }
    }

    public class OverseasPresentBalanceSummary
    {
        public string frcr_evlu_tota { get; set; }
        public string tot_asst_amt { get; set; }
        public string tot_frcr_cblc_smtl { get; set; }
    }

    public class OverseasNccsResponse
    {
        public string rt_cd { get; set; }
        public string msg_cd { get; set; }
        public string msg1 { get; set; }
        public List<OverseasNccsItem> output { get; set; } = new List<OverseasNccsItem>();
    }

    /// <summary>
    /// OverseasNccsItem carries orgn_odno alongside odno, which OverseasCcnlItem lacks. Both keep
    /// ovrs_excg_cd raw; ExchangeMap.ToPriceExcd can map it, for example "NASD" to "NAS".
    /// </summary>
    public class OverseasNccsItem
    {
        public string odno { get; set; }
        public string orgn_odno { get; set; }
        public string pdno { get; set; }
        public string prdt_name { get; set; }
        public string ft_ord_qty { get; set; }
        public string ft_ord_unpr3 { get; set; }
        public string nccs_qty { get; set; }
        public string sll_buy_dvsn_cd { get; set; }
        public string sll_buy_dvsn_cd_name { get; set; }
        public string ord_tmd { get; set; }
        public string ovrs_excg_cd { get; set; }
    }

    public class OverseasCcnlResponse
    {
        public string rt_cd { get; set; }
        public string msg_cd { get; set; }
        public string msg1 { get; set; }
        public List<OverseasCcnlItem> output { get; set; } = new List<OverseasCcnlItem>();
    }

    /// <summary>
    /// Ordered, filled and remaining quantities are separate strings, and this class does not check
    /// how they relate.
    /// </summary>
    public class OverseasCcnlItem
    {
        public string odno { get; set; }
        public string pdno { get; set; }
        public string prdt_name { get; set; }
        public string sll_buy_dvsn_cd { get; set; }
        public string sll_buy_dvsn_cd_name { get; set; }
        public string ft_ord_qty { get; set; }
        public string ft_ccld_qty { get; set; }
        public string ft_ord_unpr3 { get; set; }
        public string ft_ccld_unpr3 { get; set; }
        public string ft_ccld_amt3 { get; set; }
        public string nccs_qty { get; set; }
        public string prcs_stat_name { get; set; }
        public string ord_tmd { get; set; }
        public string ovrs_excg_cd { get; set; }
    }
}
