using Dal;
using Model;

namespace Bll
{
    public class DControlEventBll
    {
        private readonly DControlEventDal dControlEventDal = new DControlEventDal();

        public DControlEvent getByDControlIdScreenCfgIdVideoPositionSeconds(int dControlId, int screenCfgId, int videoPositionSeconds)
        {
            return dControlEventDal.getByDControlIdScreenCfgIdVideoPositionSeconds(dControlId, screenCfgId, videoPositionSeconds);
        }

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
