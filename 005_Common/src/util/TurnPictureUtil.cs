/*
 * Prepares carousel image DTOs. One method rewrites each entry's url in place, mapping built-in
 * images to bundled paths and passing every url through a file-existence fallback. The other
 * builds a new unlinked DTO.
 */
using Common.Data;
using Model.dto;
using System;
using System.Collections.Generic;

namespace Common.util
{
    public class TurnPictureUtil
    {
        /// <summary>
        /// 轮播图片集合数据，内置图片（ID为负数）设置为默认图片路径，
        /// 图片文件不存在时显示默认图片
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static List<TurnPictureImagesDto> setUrlToDefualtSysimg(List<TurnPictureImagesDto> list)
        {
            // The list is edited in place and the same instance is returned; a null list throws
            // here.
            for (int i = 0; i < list.Count; i++)
            {
                TurnPictureImagesDto item = list[i];

                if (item == null)
                {
                    // Removing an entry shifts the next one into slot i, so i is stepped back to
                    // revisit that slot.
                    list.Remove(item);
                    i--;
                    continue;
                }

                //内置图片设置连接路径
                if (item.storageImageId < 0)
                {
                    // Built-in ids map -1 → index 0 through -6 → index 5; any id below -6 falls
                    // back to index 0.
                    int index = Math.Abs(item.storageImageId) - 1;
                    if (index > 5) index = 0;
                    item.url = System.AppDomain.CurrentDomain.BaseDirectory + Params.TurnPictureNotExists[index];
                }

                //检测文件存在性
                String _url = item.url;
                String defaultUrl = AppDomain.CurrentDomain.BaseDirectory + Params.ImageNotExists;
                // Every remaining entry, built-in or not, gets the url that
                // FileUtil.notExistsShowDefault returns for it and the default image path.
                String url = FileUtil.notExistsShowDefault(_url, defaultUrl);
                item.url = url;
            }

            return list;
        }

        /// <summary>
        /// 创建新的ItemDto
        /// </summary>
        /// <param name="dControlId"></param>
        /// <param name="storageImageId"></param>
        /// <param name="idx"></param>
        /// <param name="storageImageTitle"></param>
        /// <returns></returns>
        public static TurnPictureImagesDto newDto(int dControlId, int storageImageId, int idx, String storageImageTitle="")
        {
            // url and id keep their defaults and isLink is false.
            TurnPictureImagesDto dto = new TurnPictureImagesDto();
            dto.dControlId = dControlId;
            dto.storageImageId = storageImageId;
            dto.isLink = false;
            dto.idx = idx;
            dto.storageImageTitle = storageImageTitle;
            return dto;
        }
    }
}
