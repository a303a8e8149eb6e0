/*
 * Extension helpers for drawing: an image's full bounds from the origin, and a rounded-rectangle
 * outline path traced clockwise from the top-left corner.
 */
using System.Drawing.Drawing2D;
using System.Drawing;
namespace N0 {
	internal static class T18 {
		public static Rectangle M113(this Image image) {
			return new Rectangle(0, 0, image.Width, image.Height);
		}
		public static GraphicsPath M114(this Rectangle r) {
			return M115(r, 3f);
		}
		public static GraphicsPath M115(this Rectangle rect, float radius) {
			float x = rect.X;
			float y = rect.Y;
			float width = rect.Width;
			float height = rect.Height;
			GraphicsPath path = new GraphicsPath();
			// Each corner is a cubic Bezier whose control points lie at the sharp corner; for rect
			// (0,0,10,10) and radius 3 this one runs from (0,3) via controls (0,0) and (3,0) to
			// (3,0).
			path.AddBezier(x, y + radius, x, y, x + radius, y, x + radius, y);
			path.AddLine(x + radius, y, x + width - radius, y);
			path.AddBezier(x + width - radius, y, x + width, y, x + width, y + radius, x + width, y + radius);
			path.AddLine(x + width, y + radius, x + width, y + height - radius);
			path.AddBezier(x + width, y + height - radius, x + width, y + height, x + width - radius, y + height, x + width - radius, y + height);
			path.AddLine(x + width - radius, y + height, x + radius, y + height);
			path.AddBezier(x + radius, y + height, x, y + height, x, y + height - radius, x, y + height - radius);
			path.AddLine(x, y + height - radius, x, y + radius);
			return path;
		}
	}
}
