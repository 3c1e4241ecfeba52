// Stand-in for the maker's SharePoint Documents view (Alvovio.GIR.SharePointControl): the sites,
// libraries and documents under SharePoint/ in the recovery point's images.
namespace Alvovio.GIR.SharePointControl
{
    using Alvovio.GIR.MessageObjectProcessor;
    using Alvovio.GIR.UIControl;

    public class SharePointRestoreView : RestoreTreeView
    {
        public void SetRecoveryPoint(StateChangeCallback stateChangeCallback, StateChangeMessageCallback stateChangeMessageCallback, RecoveryPoint recoveryPoint)
        {
            this.StateChangeCallback = stateChangeCallback;
            this.StateChangeMessageCallback = stateChangeMessageCallback;
            this.Report(CurrentState.MountingVolumes);
            recoveryPoint.Mount();
            this.ShowFiles(recoveryPoint, "SharePoint/", false);
            this.Report(CurrentState.Idle);
        }
    }
}
