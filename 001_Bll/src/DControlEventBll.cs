/*
 * Forwards event reads and writes to DControlEventDal. The single lookup needs control, screen
 * config and video position to match together and gives null otherwise; the list lookup returns a
 * control's events ordered by screen.
 */
using Dal;
using Model;
using System.Collections.Generic;

namespace Bll
{
    public class DControlEventBll
    {
        private readonly DControlEventDal dControlEventDal = new DControlEventDal();

        public DControlEvent getByDControlIdScreenCfgIdVideoPositionSeconds(int dControlId, int screenCfgId, int videoPositionSeconds)
        {
            return dControlEventDal.getByDControlIdScreenCfgIdVideoPositionSeconds(dControlId, screenCfgId, videoPositionSeconds);
        }

        public List<DControlEvent> getByDControlId(int dControlId)
        {
            return dControlEventDal.getByDControlId(dControlId);
        }

        /// <summary>
        /// Returns the same object it was given; the data layer neither sets its id nor reports the
        /// row count back to the caller.
        /// </summary>
        public DControlEvent insert(DControlEvent dControlEvent)
        {
            dControlEventDal.insert(dControlEvent);
            return dControlEvent;
        }

        public DControlEvent update(DControlEvent dControlEvent)
        {
            dControlEventDal.update(dControlEvent);
            return dControlEvent;
        }
    }
}
