/*
 * Destroy quest. Activate shows the message, points the arrow at the first target, zeroes three
 * counters, and enables the destroyable objects and two arrival zones. Each spawned destroyable
 * raises its kind's counter through OnDestroyObjectBorn, and each destruction lowers it through
 * OnObjectDestroyed. When all four counters are back at zero the quest completes. Destroying
 * BarrelIntro completes it at once. The arrival zones play dialogs, and a timeout dispatches a
 * gameplay failure.
 */
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;

namespace Assets.Scripts.Project.Manager.Quest.Processors
{
    public class DestroyProcessor : AbstractQuestProcessor
    {
        [Inject]
        public IGameModel gameModel { get; set; }
        /// <summary>
        /// Counts of live destroyables per kind: raised on spawn, lowered on destruction. Activate
        /// zeroes only the first three.
        /// </summary>
        private int _fuelTankCount;
        private int _maskCount;
        private int _truckCount;
        private int _barrelDestroyCount;
        private int _barrelCount;
        /// <summary>
        /// Arrival-zone ids that Activate enables one at a time; OnArrivedAtLocation plays a dialog
        /// for each.
        /// </summary>
        private string[] _arrivedIds = new string[] { "DialogDestroy", "IntroEnter" };

        public override void Activate()
        {
            ShowMessage(Data.Vo.MetaKey, false, 2f);
            if (Data.Objetcs.Targets != null)
            {
                ShowArrowByTargetIndex(0);
            }

            _fuelTankCount = 0;
            _maskCount = 0;
            _truckCount = 0;
            Dispatcher.Dispatch(GamePlayEvent.EnableDestroyObjects);
            foreach (var id in _arrivedIds)
            {
                // EnableArrivedAtLocation takes no argument, so ArrivedLocationId is set to each
                // id just before the call.
                ArrivedLocationId = id;
                EnableArrivedAtLocation();
            }
        }

        public override void OnTimeout()
        {
            Dispatcher.Dispatch(GamePlayEvent.Failed);
        }

        public override void OnObjectDestroyed(string id)
        {
            if (id == "BarrelIntro")
            {
                ShowMessage(Data.Vo.MetaKey, true, 2f);
                HideArrow();
                Data.Vo.IsCompleted = true;
                Dispatcher.Dispatch(QuestEvent.Completed, Data.Vo.QuestType);
                return;
            }
            else if (id == "FuelTank")
            {
                _fuelTankCount--;
            }
            else if (id == "Mast")
            {
                _maskCount--;
            }
            else if (id == "Truck")
            {
                _truckCount--;
            }
            else if (id == "Barrel")
            {
                _barrelDestroyCount--;
                // Shows barrels left over barrels spawned: with 4 spawned and one destroyed, the
                // text is 3 / 4.
                ShowMessage($"{_barrelDestroyCount} / {_barrelCount}", true, 2f);
            }


            // Checked after every destruction other than BarrelIntro, including unrecognised ids.
            // With two trucks and one barrel spawned, the third matching destruction completes the
            // quest.
            if (_fuelTankCount == 0 && _maskCount == 0 && _truckCount == 0 && _barrelDestroyCount == 0)
            {
                ShowMessage(Data.Vo.MetaKey, true, 2f);
                HideArrow();
                Data.Vo.IsCompleted = true;
                Dispatcher.Dispatch(QuestEvent.Completed, Data.Vo.QuestType);
            }
        }

        public override void OnTimeStart(float time)
        {
            Dispatcher.Dispatch(GamePlayEvent.StartTimer, time);
        }

        public override void OnDestroyObjectBorn(string id)
        {
            if (id == "FuelTank")
            {
                _fuelTankCount++;
            }
            else if (id == "Mast")
            {
                _maskCount++;
            }
            else if (id == "Truck")
            {
                _truckCount++;
            }
            else if (id == "Barrel")
            {
                // Barrels have two counts. One falls with each destruction and feeds the
                // completion check; the other only rises and is the total in the progress message.
                _barrelDestroyCount++;
                _barrelCount++;
            }
        }

        public override void OnArrivedAtLocation(string id)
        {
            if(id == "DialogDestroy")
            {
                // ArrivedLocationId is set to this id before DisableArrivedAtLocation, mirroring
                // how Activate enabled the zone.
                ArrivedLocationId = "DialogDestroy";
                ShowMessage(Data.Vo.MetaKey, false, 2f);
                // DialogDestroy plays the second dialog list and IntroEnter the first, so Dialogs
                // needs at least two entries.
                Dispatcher.Dispatch(GamePlayEvent.Dialog, Data.Objetcs.Dialogs[1].Dialog);
                DisableArrivedAtLocation();
            }else
            if(id == "IntroEnter")
            {
                ArrivedLocationId = "IntroEnter";
                Dispatcher.Dispatch(GamePlayEvent.Dialog, Data.Objetcs.Dialogs[0].Dialog);
                DisableArrivedAtLocation();
            }
        }
    }
}
