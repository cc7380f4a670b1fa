/*
 * Checks the queries behind page rendering: the controls on a page, the pictures of a control, and
 * the neighbouring videos in a folder. Each test seeds its own project database through
 * TestDb.useProject.
 */
using System.Linq;
using Bll;
using Model.dto;
using Xunit;

namespace ShowBox.Tests
{
    //页面渲染所用的数据：页面的控件、控件的图片、同一文件夹的上一个/下一个视频
    public class RendererDataTests
    {
        [Fact]
        public void page_controls_in_idx_order()
        {
            TestDb.useProject("insert into dControl(id,pageId,idx,type) values (1,5,2,1),(2,5,1,3),(3,6,0,1),(4,5,2,7);");
            // Sorted by idx; controls 1 and 4 tie at idx 2 and come out in id order here. Type 7
            // is kept, so type does not filter.
            Assert.Equal(new[] { 2, 1, 4 }, new DControlBll().getByPageId(5).Select(c => c.id));
            Assert.Empty(new DControlBll().getByPageId(9));
        }

        [Fact]
        public void control_pictures_with_stored_url_and_title()
        {
            TestDb.useProject(@"
                insert into storageImage(id,url,title) values (7,'/upload/image/a.png','展品');
                insert into turnPictureImages(id,dControlId,storageImageId,isLink,idx) values (1,3,7,1,2),(2,3,-2,0,1),(3,4,7,0,0);");
            // Picture 2 points at image -2, which does not exist, yet it is still returned with a
            // null url. It comes first because its idx is 1.
            TurnPictureImagesDto[] list = new TurnPictureImagesBll().getByDControlId(3).ToArray();
            Assert.Equal(new[] { 2, 1 }, list.Select(p => p.id));
            Assert.Equal((-2, null, false), (list[0].storageImageId, list[0].url, list[0].isLink));
            Assert.Equal((3, "/upload/image/a.png", "展品", true), (list[1].dControlId, list[1].url, list[1].storageImageTitle, list[1].isLink));
        }

        [Fact]
        public void previous_and_next_video_in_folder_wrap_around()
        {
            // Folder 2 runs a, b, c by idx (ids 2, 3, 1). Next after c wraps to a, previous before
            // a wraps to c, and video 4, alone in folder 9, is its own next.
            TestDb.useProject("insert into storageVideo(id,folderId,idx,url) values (1,2,3,'/c.mp4'),(2,2,1,'/a.mp4'),(3,2,2,'/b.mp4'),(4,9,0,'/x.mp4');");
            StorageVideoBll bll = new StorageVideoBll();
            Assert.Equal((1, 2), (bll.getNextVideo(3).id, bll.getNextVideo(1).id));
            Assert.Equal((2, 1), (bll.getPreviousVideo(3).id, bll.getPreviousVideo(2).id));
            Assert.Equal(4, bll.getNextVideo(4).id);
            Assert.Null(bll.getNextVideo(99));
        }
    }
}
