/*
 * Tests how ActionCenter routes an ActionData to the IActionTaker registered for its Request, and
 * how it holds actions back until the UI reports it is initialized. A counting Taker records each
 * call. A Fake IUIServices reads the test's _uiInitialized field whenever its getter is called, so
 * setting that field before CreateCenter opens the gate.
 */
using Obrefen.Printers.Extensions.Common.Data;
using Obrefen.Printers.Extensions.Common.Interfaces;
using Obrefen.Printers.Extensions.Common.ViewModel;
using Xunit;

namespace MetroDCA.Tests
{
    /// <summary>
    /// Routing of actions to the taker registered for their request.
    /// </summary>
    public class ActionCenterTests
    {
        /// <summary>
        /// Counts its calls and always returns true, so a false result from the center means this
        /// taker was never reached.
        /// </summary>
        private class Taker : IActionTaker
        {
            public int Taken;

            public bool TakeAction(ActionData actionData)
            {
                Taken++;
                return true;
            }
        }

        private bool _uiInitialized;

        private ActionCenter CreateCenter()
        {
            // The lambda captures this, so the getter reads _uiInitialized at each call rather
            // than when the center is built.
            return new ActionCenter(Fake.Of<IUIServices>(("get_UiInitialized", a => _uiInitialized)));
        }

        [Fact]
        public void BeforeTheUiIsInitializedOnlyActionsAllowedEarlyRun()
        {
            ActionCenter center = CreateCenter();
            var taker = new Taker();
            center.RegisterActionTaker(ActionRequest.OPEN_DIALOG, taker);

            // _uiInitialized is still false here, so the center refuses the action and the count
            // stays at 0.
            Assert.False(center.TakeAction(new ActionData { Request = ActionRequest.OPEN_DIALOG }));
            Assert.Equal(0, taker.Taken);

            // The same request gets through before initialization once the action itself allows
            // it.
            Assert.True(center.TakeAction(new ActionData { Request = ActionRequest.OPEN_DIALOG, CanExecuteBeforeUiInitialization = true }));
            Assert.Equal(1, taker.Taken);
        }

        [Fact]
        public void ActionGoesToTheTakerOfItsRequest()
        {
            _uiInitialized = true;
            ActionCenter center = CreateCenter();
            var dialogTaker = new Taker();
            var modeTaker = new Taker();
            center.RegisterActionTaker(ActionRequest.OPEN_DIALOG, dialogTaker);
            center.RegisterActionTaker(ActionRequest.CHANGE_MODE, modeTaker);

            Assert.True(center.TakeAction(new ActionData { Request = ActionRequest.CHANGE_MODE }));
            // No taker is registered for this request, so the center answers false.
            Assert.False(center.TakeAction(new ActionData { Request = ActionRequest.SELECT_LOADED_STOCK }));

            Assert.Equal(0, dialogTaker.Taken);
            Assert.Equal(1, modeTaker.Taken);
        }
    }
}
