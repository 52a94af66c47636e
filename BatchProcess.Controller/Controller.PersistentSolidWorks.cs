using BatchProcess.Core.Support;

namespace BatchProcess.SolidWorksIntegration.Controller
{
    internal partial class Controller
    {
        /// <summary>
        /// Starts or adopts the CAD process when no agent answers (EnsureSolidWorksAndBP). Created by Setup once
        /// the install path is known.
        /// </summary>
        PersistentSolidWorks mPersistentSolidWorks = null;
    }
}
