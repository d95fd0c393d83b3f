/*
 * Mini mission that reports complete unconditionally: isCompleted returns true on every call, and
 * Setup only writes a fixed objective line to the shared UI text.
 */
namespace Nordatia
{
    public class MMDeleiverGoods : IMiniMission
    {
        private bool isBreakActivated = false;
        private bool isFirstTimeSpeed = false;

        public bool isCompleted()
        {
            return true;
        }
        public void isDeactive()
        {
        }

		public bool isUpdateUIFrequently()
		{
			return false;
		}

        public void Setup()
        {
           
            UpdateUI();
        }

        public void UpdateUI()
        {
            UIManager.uiManager.MiniObjectiveTextTM.text = "FInish in time";
        }
    }
}
