/*
 * Collects the application's navigation paths as string constants, grouped by area: auth,
 * dashboard, payment, referral, settings, toolbox and signals. Pages and navigation calls can then
 * share one spelling of each route. Multi-step flows are written as nested paths under a shared
 * prefix, such as the forgot-password and withdraw sequences. The class holds no state and no
 * logic.
 */
namespace BrideMex.SharedUI.Common.Routings
{
    /// <summary>
    /// Every member is const, so its value is compiled into each consuming assembly and can be used
    /// as an attribute argument. Changing a path means rebuilding every project that references it;
    /// otherwise those projects keep the old value.
    /// </summary>
    public static class AppRoutes
    {
        /// <summary>
        /// The root path "/" is given to the holding page, not to the dashboard or sign-in.
        /// </summary>
        public const string HOLDING = "/";
        public const string MAINTENANCE = "/maintenance";
        public const string PACKAGE_ALREADY_EXISTS = "/package-already-exists";
        public const string COMMON_ERROR = "/common-error";
        public const string NOT_FOUND = "/page-not-found";
        public const string WELCOME = "/welcome";
        #region Auth

        public const string SIGN_IN = "/signin";
        /// <summary>
        /// The forgot-password follow-up pages share this prefix: checking-your-email,
        /// enter-new-password and your-password-changed.
        /// </summary>
        public const string FORGOT_PASSWORD = "/password/forgot";
        public const string FORGOT_PASSWORD_CHECKING_YOUR_EMAIL = "/password/forgot/checking-your-email";
        public const string FORGOT_PASSWORD_ENTER_NEW_PASSWORD = "/password/forgot/enter-new-password";
        public const string FORGOT_PASSWORD_YOUR_PASSWORD_CHANGED = "/password/forgot/your-password-changed";
        public const string PLANS = "/plans";
        public const string SIGN_OUT = "/signout";
        public const string VERIFY_EMAIL = "/email/verification";
        #endregion Auth

        #region Dashboard

        public const string DASHBOARD = "/dashboard";
        public const string DASHBOARD_TODAYS_BOOST = "/dashboard/todays-boost";
        public const string DASHBOARD_MONTHLY_BOOST = "/dashboard/monthly-boost";
        public const string DASHBOARD_LIFETIME_BOOST = "/dashboard/lifetime-boost";
        /// <summary>
        /// Select-package has two variants, one for a boost in progress and one for no boost. Both
        /// sit under /dashboard/lifetime-boost/select-package, which has no constant of its own.
        /// </summary>
        public const string DASHBOARD_LIFETIME_BOOST_SELECT_PACKAGE_IN_PROGRESS = "/dashboard/lifetime-boost/select-package/boost-in-progress";
        public const string DASHBOARD_LIFETIME_BOOST_SELECT_PACKAGE_NO_BOOST = "/dashboard/lifetime-boost/select-package/no-boost";
        /// <summary>
        /// Change-package is split into numbered pages, step1 and step2, under one shared prefix.
        /// </summary>
        public const string DASHBOARD_LIFETIME_BOOST_CHANGE_PACKAGE_1 = "/dashboard/lifetime-boost/change-package/step1";
        public const string DASHBOARD_LIFETIME_BOOST_CHANGE_PACKAGE_2 = "/dashboard/lifetime-boost/change-package/step2";
        #endregion Dashboard

        #region Payment

        public const string PAYMENT_ACTIVATION_FEE = "/payment/activation-fee";
        public const string PAYMENT_ACTIVATION_FEE_SELECT_PACKAGE = "/payment/activation-fee/select-package";
        public const string PAYMENT_CALLBACK_BA = "/payment/callback/ba";
        #endregion Payment

        #region Referral

        public const string REFERRAL_DASHBOARD = "/referral";
        public const string REFERRAL_EARNINGS = "/referral/earnings";
        /// <summary>
        /// The withdraw pages nest under earnings: withdraw, then withdraw/confirm and
        /// withdraw/successful, each extending the previous path.
        /// </summary>
        public const string REFERRAL_EARNINGS_WITHDRAW = "/referral/earnings/withdraw";
        public const string REFERRAL_EARNINGS_WITHDRAW_CONFIRM = "/referral/earnings/withdraw/confirm";
        public const string REFERRAL_EARNINGS_WITHDRAW_SUCCESSFUL = "/referral/earnings/withdraw/successful";
        public const string REFERRAL_WITHDRAW_HISTORY = "/referral/withdraw-history";
        public const string REFERRAL_DIRECT_REFERRALS = "/referral/direct-referrals";
        public const string REFERRAL_TEAM_REFERRALS = "/referral/team-referrals";
        public const string REFERRAL_UNLOCKED_LEVELS = "/referral/unlocked-levels";
        public const string REFERRAL_UNLOCKED_LEVELS_ALL_LEVELS_UNLOCKED = "/referral/unlocked-level/all-levels-unlocked";
        public const string REFERRAL_UNLOCKED_LEVELS_UNLOCK_MORE_LEVEL = "/referral/unlocked-level/unlock-more-levels";
        #endregion Referral

        #region Setting

        public const string PACKAGES_SETTING = "/setting/Packages";
        public const string PERSONAL_INFO = "/setting/personal-info";
        public const string SUBSCRIPTION = "/setting/subscription";
        /// <summary>
        /// Renew sits beneath the manage path, /setting/subscription/manage, with one extra
        /// segment.
        /// </summary>
        public const string SUBSCRIPTION_RENEW = "/setting/subscription/manage/renew";
        public const string SUBSCRIPTION_MANAGE = "/setting/subscription/manage";
        /// <summary>
        /// This has the same value as PERSONAL_INFO, so both constants resolve to one route.
        /// </summary>
        public const string SETTING_PERSONAL_INFO = "/setting/personal-info";
        public const string SUBSCRIPTION_PACKAGES = "/setting/subscription/packages";
        public const string CHANGE_PLAN = "/setting/subscription/change-plan";
        public const string RETURN_SIGN_UP = "setting/subscription/return-sign-up";
        #endregion Setting

        #region ToolBox

        /// <summary>
        /// Each calculator path below is a direct child of /toolbox, with one segment per tool.
        /// </summary>
        public const string TOOL_BOX = "/toolbox";

        public const string TOOL_BOX_TOOL_CALC_ROI = "/toolbox/roi-calculator";
        public const string TOOL_BOX_TOOL_CALC_PNL = "/toolbox/pnl-calculator";
        public const string TOOL_BOX_TOOL_CALC_STOP_LOSS = "/toolbox/stop-loss-calculator";
        public const string TOOL_BOX_TOOL_CALC_LIQUIDATION_PRICE = "/toolbox/liquidation-price-calculator";
        public const string TOOL_BOX_TOOL_CALC_ENTRY_PRICE = "/toolbox/entry-price-calculator";
        public const string TOOL_BOX_TOOL_CALC_DCA = "/toolbox/dca-calculator";
        #endregion ToolBox

        #region Signal

        /// <summary>
        /// The two signal routes are top-level paths and share no common /signal prefix.
        /// </summary>
        public const string SIGNAL_TRADING = "/signal-trading";
        public const string SIGNAL_TELEGRAM = "/signal-telegram";
        #endregion Signal
    }

}
