/*
 * Names the label field for the image browser and holds the thumbnail function called for each
 * row; a null function means no thumbnails.
 */
using System;
using System.Drawing;
using ModuBase;

namespace ModuControl
{
    // 图片浏览列：Title 为标题字段，Image 取缩略图
    public class ExplorerColumn
    {
        public string Title { get; set; } = "";
        public Func<smap, Image> Image;

        public ExplorerColumn(Func<smap, Image> Image)
        {
            this.Image = Image;
        }
    }
}
