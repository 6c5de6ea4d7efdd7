namespace ZenleRen.YAP.Service.Core
{
    /// <summary>
    /// This class is responsible of abstracting the OS Promotion. Its goal is to provide a singleton
    /// of OSPromotion class.
    /// </summary>
    public static class OSPromotionService
    {
        static IOSPromotion osPromotionModule;

        /// <summary>
        /// The instance is created on the first call and the same one is returned afterwards.
        /// </summary>
        public static IOSPromotion getOSPromotionInstance()
        {
            if (osPromotionModule == null)
            {
                osPromotionModule = new OSPromotion();
            }

            return osPromotionModule;
        }
    }
}
