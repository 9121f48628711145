/*
 * Renders a horizontal row of textured quads with Direct3D and moves the camera along it, using
 * GDI+ to prepare the images. InitializeDevice must run first because every other member that
 * touches the device needs it. Each frame then runs SetUpCamera (clear, BeginScene, view matrix),
 * any number of setAndDraw calls, and endPaint (EndScene, Present), with cameraMove updating the
 * camera fields between frames. Picking and the info-panel layout both map screen pixels onto the
 * z = 0 plane through calculateWorldPoint, so they depend on the current view and projection. The
 * reflected images from FlipImage and FlipImageDev carry a fading alpha that the device's alpha
 * blending shows.
 */
using System;
using System.Collections;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Matrix = Microsoft.DirectX.Matrix;
using Blend = Microsoft.DirectX.Direct3D.Blend;


using Trailers.Properties;
namespace CyroLia
{
	class Common3D
	{

		/// <summary>
		/// Current client size, used to scale mouse coordinates in calculateWorldPoint; a width of
		/// 0 makes picking return the origin. InitializeDevice's parameters shadow these fields and
		/// do not set them.
		/// </summary>
		public int width = 0, height = 0;
        public int initW = 0, initH = 0; // to handle zoom factor      

		/// <summary>
		/// xCameraPos trails xCameraView in cameraMove, and both are clamped to the range
		/// [-sceneWidth, 0].
		/// </summary>
		private float xCameraPos = 0;
		private float xCameraView = 0;
		/// <summary>
		/// Clamped to [1, 10] by cameraMove.
		/// </summary>
		private float zCameraPos = 3.5f;
		private float movement = 0;
		/// <summary>
		/// Computed by setNbrOfCovers; while it is 0, cameraMove and stopCamera do nothing.
		/// </summary>
		private float sceneWidth = 0;
		private int lastMouseX = 0;
		/// <summary>
		/// Quad index used by selectAnimation; -1 means no target.
		/// </summary>
		internal int selectIndex = -1;
		internal float zoom = 0;
		/// <summary>
		/// These three are impulses set from outside; cameraMove decays goingTo and zGoingTo by 5%
		/// per call and turns them into movement.
		/// </summary>
		internal float arrowMovement = 0;
		internal float goingTo = 0;
		internal float zGoingTo = 0;
		internal int nbrOfCovers = 0;
		/// <summary>
		/// Null until InitializeDevice runs.
		/// </summary>
		private Device device;

        [DllImport("kernel32.dll")]
        private static extern bool SetProcessWorkingSetSize(IntPtr hProcess,
                   int dwMinimumWorkingSetSize, int dwMaximumWorkingSetSize);

		/// <summary>
		/// Draws exactly two triangles, so the array must hold at least six vertices. It must be
		/// called between SetUpCamera and endPaint because those bracket BeginScene and EndScene.
		/// </summary>
		internal void setAndDraw(CustomVertex.PositionNormalTextured[] array,Microsoft.DirectX.Direct3D.Texture tx)
		{
			if(array!=null)
			{
				device.SetTexture(0,tx);
				device.DrawUserPrimitives(PrimitiveType.TriangleList,2,array);
			}
		}
		/// <summary>
		/// Scene width is ceil(n/2) * 0.9; for example, n = 5 gives (2 + 1) * 0.9 = 2.7. n = 0
		/// gives 0, which freezes the camera.
		/// </summary>
		internal void setNbrOfCovers(int nbr)
		{
			nbrOfCovers=nbr;
			sceneWidth=((nbrOfCovers/2)+nbrOfCovers%2)*0.9f;
		}
		/// <summary>
		/// Each group adds ceil(count/2) * 0.9, plus 1 for each non-empty group. For example, N=3,
		/// M=0, T=4, O=1 gives 1.8 + 0 + 1.8 + 0.9 + 3 = 7.5.
		/// </summary>
		internal void setNbrOfCovers(int nbrN, int nbrM, int nbrT, int nbrO)
		{
			nbrOfCovers=nbrN+nbrM+nbrT+nbrO;
			sceneWidth=((nbrN/2)+nbrN%2)*0.9f;
			sceneWidth+=((nbrM/2)+nbrM%2)*0.9f;
			sceneWidth+=((nbrT/2)+nbrT%2)*0.9f;
			sceneWidth+=((nbrO/2)+nbrO%2)*0.9f;
			if(nbrN>0)
				sceneWidth+=1;
			if(nbrM>0)
				sceneWidth+=1;
			if(nbrT>0)
				sceneWidth+=1;
			if(nbrO>0)
				sceneWidth+=1;
		}
		/// <summary>
		/// Returns the index of the first six-vertex quad that contains the mouse point on the z =
		/// 0 plane, or -1 when there is none or the array is null. A quad only matches if vertex i
		/// has a smaller X than vertex i+1 and a smaller Y than vertex i+2.
		/// </summary>
		internal int pointingAt(int mouseX,int mouseY,CustomVertex.PositionNormalTextured[] verticesarray)
		{
			Microsoft.DirectX.Vector3 pos=calculateWorldPoint(mouseX,mouseY);
			int retVal=-1;
			if(verticesarray!=null)
			{

			    // i walks vertices in steps of six while j counts quads; Length/6 truncates, so a
			    // trailing partial quad is ignored.
			    for(int i=0, j=0; j<(verticesarray.Length/6); i+=6, j++) 
			    {
                    // The X test excludes the lower bound and includes the upper one, while both Y
                    // bounds are excluded, so a point exactly on a top or bottom edge misses.
                    if (pos.X > verticesarray[i].X && pos.X <= verticesarray[i + 1].X)
                    {
                        if (pos.Y > verticesarray[i].Y && pos.Y < verticesarray[i + 2].Y)
                        {
                            return (j);
                        }
                    }
			    }
			}
			return (retVal);
		}
        /// <summary>
        /// Unprojects the pixel at depth 0 and depth 1 to get a ray, then finds where it crosses z
        /// = 0 with scale = -near.Z / ray.Z. For example, with the camera at z 3.5 looking straight
        /// ahead, near.Z ≈ 3.2 and ray.Z ≈ -99.7, so scale ≈ 0.032. Any exception, or a width of 0,
        /// returns the origin.
        /// </summary>
        internal Microsoft.DirectX.Vector3 calculateWorldPoint(int mx, int my)
		{

            if (width > 0)
            {
                try
                {

                    // Maps the current window pixel back to the initial size using integer
                    // division; for example, mx=401, initW=800, width=1600 gives 200.
                    int mouseX = mx * initW / width;
                    int mouseY = my * initH / height;

                    Microsoft.DirectX.Vector3 near = new Microsoft.DirectX.Vector3(mouseX, mouseY, 0.0f);
                    Microsoft.DirectX.Vector3 far = new Microsoft.DirectX.Vector3(mouseX, mouseY, 1.0f);
                    // The world matrix is taken as identity, so the result is in the same space as
                    // the vertex coordinates.
                    near = Microsoft.DirectX.Vector3.Unproject(near, device.Viewport, device.Transform.Projection, device.Transform.View, Microsoft.DirectX.Matrix.Identity);
                    far = Microsoft.DirectX.Vector3.Unproject(far, device.Viewport, device.Transform.Projection, device.Transform.View, Microsoft.DirectX.Matrix.Identity);

                    Microsoft.DirectX.Vector3 ray = far - near;
                    float scale = -near.Z / ray.Z;
                    return near + (ray * scale);

                }
                catch (Exception) { return new Microsoft.DirectX.Vector3(0.0f, 0.0f, 0.0f); }

            }
            else
                return new Microsoft.DirectX.Vector3(0.0f, 0.0f, 0.0f);
		}


        /// <summary>
        /// The Managed pool keeps a system-memory copy, so Direct3D can restore the texture after a
        /// device reset.
        /// </summary>
        internal Texture LoadTexture(System.Drawing.Bitmap bitmap)
        {

            return  Texture.FromBitmap(device, bitmap, Usage.None, Pool.Managed);

        }

		/// <summary>
		/// Builds four quads, each six vertices, from the visible screen corners projected onto z =
		/// 0: a full-width panel, a text quad in its left half, a small quad under the text, and a
		/// cover quad sized at a 0.9:1.25 width-to-height ratio. The camera looks along negative Z,
		/// so screen left has the larger X, which makes LEFT greater than RIGHT throughout.
		/// </summary>
		internal void changeInfoSize(out CustomVertex.PositionNormalTextured[] infoPanelarray,out CustomVertex.PositionNormalTextured[] infoTextarray, out CustomVertex.PositionNormalTextured[] playarray, out CustomVertex.PositionNormalTextured[] infoCoverarray)
		{
			// Screen (0,0) gives the top-left corner and (width,height) the bottom-right; both
			// vertical edges are raised by 5 world units.
			Microsoft.DirectX.Vector3 pos=calculateWorldPoint(0,0);
			float LEFT=pos.X;
			float UPPERINFO=pos.Y+5;
			float UPPER;
			pos=calculateWorldPoint(width,height);
			float RIGHT=pos.X;
			float BOTTOM=pos.Y+5;
			// Each quad is the triangles (v0,v1,v2) and (v3,v4,v5) sharing a diagonal, with u = 0
			// on the LEFT edge and v = 0 on the top edge. The list is cleared and reused for each
			// quad.
			ArrayList verticesarray = new ArrayList();
			verticesarray.Clear();
			//Outer border
            verticesarray.Add(new CustomVertex.PositionNormalTextured(new Microsoft.DirectX.Vector3(RIGHT - 0.2f, BOTTOM, 0.0f), new Microsoft.DirectX.Vector3(0f, 0f, 1f), 1f, 1f));
            verticesarray.Add(new CustomVertex.PositionNormalTextured(new Microsoft.DirectX.Vector3(LEFT + 0.2f, BOTTOM, 0.0f), new Microsoft.DirectX.Vector3(0f, 0f, 1f), 0f, 1f));
            verticesarray.Add(new CustomVertex.PositionNormalTextured(new Microsoft.DirectX.Vector3(LEFT + 0.2f, UPPERINFO, 0.0f), new Microsoft.DirectX.Vector3(0f, 0f, 1f), 0f, 0f));

            verticesarray.Add(new CustomVertex.PositionNormalTextured(new Microsoft.DirectX.Vector3(LEFT + 0.2f, UPPERINFO, 0.0f), new Microsoft.DirectX.Vector3(0f, 0f, 1f), 0f, 0f));
            verticesarray.Add(new CustomVertex.PositionNormalTextured(new Microsoft.DirectX.Vector3(RIGHT - 0.2f, UPPERINFO, 0.0f), new Microsoft.DirectX.Vector3(0f, 0f, 1f), 1f, 0f));
            verticesarray.Add(new CustomVertex.PositionNormalTextured(new Microsoft.DirectX.Vector3(RIGHT - 0.2f, BOTTOM, 0.0f), new Microsoft.DirectX.Vector3(0f, 0f, 1f), 1f, 1f));

			infoPanelarray=(CustomVertex.PositionNormalTextured[])verticesarray.ToArray(typeof(CustomVertex.PositionNormalTextured));

			// The later play and cover quads are measured from the outer panel, not from the
			// narrowed text quad, so these originals are kept.
			float origRIGHT=RIGHT;
			float origUPPERINFO=UPPERINFO;
			float origBOTTOM=BOTTOM;

            // Half the panel width; for example, LEFT=2 and RIGHT=-2 give dif = 2.
            float dif = (LEFT - RIGHT) / 2.0f;
			// When the panel is taller than dif, the top and bottom move in equally until the
			// height equals dif. For example, top 8 and bottom 3 with dif 2 give difY = 1.5, so
			// the result is 6.5 to 4.5.
			float difY=(UPPERINFO-BOTTOM-dif)/2;
			if(difY>0)
			{
				UPPERINFO-=difY;
				BOTTOM+=difY;
			}
			
			// The text quad covers the left half; its z of 0.1 puts it slightly nearer the camera
			// than the panel at z = 0.
			RIGHT=LEFT-dif;
			verticesarray.Clear();
			

			verticesarray.Add(new CustomVertex.PositionNormalTextured(new Microsoft.DirectX.Vector3(RIGHT,BOTTOM,0.1f),new Microsoft.DirectX.Vector3(0.0f,0.0f,1.0f), 1.0f,1.0f));
			verticesarray.Add(new CustomVertex.PositionNormalTextured(new Microsoft.DirectX.Vector3(LEFT,BOTTOM,0.1f),new Microsoft.DirectX.Vector3(0.0f,0.0f,1.0f), 0.0f,1.0f));
			verticesarray.Add(new CustomVertex.PositionNormalTextured(new Microsoft.DirectX.Vector3(LEFT,UPPERINFO,0.1f),new Microsoft.DirectX.Vector3(0.0f,0.0f,1.0f), 0.0f,0.0f));

			verticesarray.Add(new CustomVertex.PositionNormalTextured(new Microsoft.DirectX.Vector3(LEFT,UPPERINFO,0.1f),new Microsoft.DirectX.Vector3(0.0f,0.0f,1.0f), 0.0f,0.0f));
			verticesarray.Add(new CustomVertex.PositionNormalTextured(new Microsoft.DirectX.Vector3(RIGHT,UPPERINFO,0.1f),new Microsoft.DirectX.Vector3(0.0f,0.0f,1.0f), 1.0f,0.0f));
			verticesarray.Add(new CustomVertex.PositionNormalTextured(new Microsoft.DirectX.Vector3(RIGHT,BOTTOM,0.1f),new Microsoft.DirectX.Vector3(0.0f,0.0f,1.0f), 1.0f,1.0f));


			infoTextarray=(CustomVertex.PositionNormalTextured[])verticesarray.ToArray(typeof(CustomVertex.PositionNormalTextured));

            //--------------------------------
			float difW=dif/4;
            // With dif = 2, difW = 0.5 and difH = 0.25. The play quad spans from LEFT - 3·difW
            // down to RIGHT = LEFT - 4·difW, which is one difW wide, and sits 0.1 above the text
            // quad's bottom edge.
            float difH = difW / 2;
			LEFT-=(difW*3);
			BOTTOM+=0.1f;
			UPPER=BOTTOM+difH;
			verticesarray.Clear();

			verticesarray.Add(new CustomVertex.PositionNormalTextured(new Microsoft.DirectX.Vector3(RIGHT,BOTTOM,0.0f),new Microsoft.DirectX.Vector3(0.0f,0.0f,1.0f), 1.0f,1.0f));
			verticesarray.Add(new CustomVertex.PositionNormalTextured(new Microsoft.DirectX.Vector3(LEFT,BOTTOM,0.0f),new Microsoft.DirectX.Vector3(0.0f,0.0f,1.0f), 0.0f,1.0f));
			verticesarray.Add(new CustomVertex.PositionNormalTextured(new Microsoft.DirectX.Vector3(LEFT,UPPER,0.0f),new Microsoft.DirectX.Vector3(0.0f,0.0f,1.0f), 0.0f,0.0f));

			verticesarray.Add(new CustomVertex.PositionNormalTextured(new Microsoft.DirectX.Vector3(LEFT,UPPER,0.0f),new Microsoft.DirectX.Vector3(0.0f,0.0f,1.0f), 0.0f,0.0f));
			verticesarray.Add(new CustomVertex.PositionNormalTextured(new Microsoft.DirectX.Vector3(RIGHT,UPPER,0.0f),new Microsoft.DirectX.Vector3(0.0f,0.0f,1.0f), 1.0f,0.0f));
			verticesarray.Add(new CustomVertex.PositionNormalTextured(new Microsoft.DirectX.Vector3(RIGHT,BOTTOM,0.0f),new Microsoft.DirectX.Vector3(0.0f,0.0f,1.0f), 1.0f,1.0f));

			playarray=(CustomVertex.PositionNormalTextured[])verticesarray.ToArray(typeof(CustomVertex.PositionNormalTextured));
			//--------------------------------------

			UPPERINFO=origUPPERINFO-0.1f;
			// The cover quad starts from the original panel edges inset by 0.1.
			BOTTOM=origBOTTOM+0.1f;
			float retheight=UPPERINFO-BOTTOM;
			// If the right half's width (dif - 0.1) is too narrow for the full height at 0.9:1.25,
			// the height shrinks to fit and is centred. For example, dif=2 and height 4.8 need
			// 3.456 > 1.9, so the height becomes 1.9/0.72 ≈ 2.64 and difY ≈ 1.08.
			if(dif-0.1f<(retheight*0.9f/1.25f))
			{
				retheight=(dif-0.1f)*1.25f/0.9f;
				difY=(UPPERINFO-BOTTOM-retheight)/2;
				if(difY>0)
				{
					UPPERINFO-=difY;
					BOTTOM+=difY;
				}
			}

			RIGHT=origRIGHT+0.1f;
            // Derives the width back from the height and extends from just inside the right screen
            // edge toward larger X; for example, a height of 2.64 gives width 1.9 and LEFT = RIGHT
            // + 1.8.
            dif = (retheight * 0.9f / 1.25f);
			LEFT=RIGHT+dif-0.1f;
			verticesarray.Clear();


			verticesarray.Add(new CustomVertex.PositionNormalTextured(new Microsoft.DirectX.Vector3(RIGHT,BOTTOM,0.0f),new Microsoft.DirectX.Vector3(0.0f,0.0f,1.0f), 1.0f,1.0f));
            verticesarray.Add(new CustomVertex.PositionNormalTextured(new Microsoft.DirectX.Vector3(LEFT, BOTTOM, 0.0f), new Microsoft.DirectX.Vector3(0.0f, 0.0f, 1.0f), 0.0f, 1.0f));
            verticesarray.Add(new CustomVertex.PositionNormalTextured(new Microsoft.DirectX.Vector3(LEFT, UPPERINFO, 0.0f), new Microsoft.DirectX.Vector3(0.0f, 0.0f, 1.0f), 0.0f, 0.0f));

            verticesarray.Add(new CustomVertex.PositionNormalTextured(new Microsoft.DirectX.Vector3(LEFT, UPPERINFO, 0.0f), new Microsoft.DirectX.Vector3(0.0f, 0.0f, 1.0f), 0.0f, 0.0f));
            verticesarray.Add(new CustomVertex.PositionNormalTextured(new Microsoft.DirectX.Vector3(RIGHT, UPPERINFO, 0.0f), new Microsoft.DirectX.Vector3(0.0f, 0.0f, 1.0f), 1.0f, 0.0f));
            verticesarray.Add(new CustomVertex.PositionNormalTextured(new Microsoft.DirectX.Vector3(RIGHT, BOTTOM, 0.0f), new Microsoft.DirectX.Vector3(0.0f, 0.0f, 1.0f), 1.0f, 1.0f));


			infoCoverarray=(CustomVertex.PositionNormalTextured[])verticesarray.ToArray(typeof(CustomVertex.PositionNormalTextured));
        }

        /// <summary>
        /// Subtracts (x, y) from all six vertices in place and returns the same array that was
        /// passed in.
        /// </summary>
        private CustomVertex.PositionNormalTextured[] moveSelector(CustomVertex.PositionNormalTextured[] selecterarray, float x, float y)
        {
            selecterarray[1].X -= x;
            selecterarray[2].X -= x;
            selecterarray[3].X -= x;
            selecterarray[4].X -= x;
            selecterarray[5].X -= x;
            selecterarray[0].X -= x;
            selecterarray[0].Y -= y;
            selecterarray[1].Y -= y;
            selecterarray[2].Y -= y;
            selecterarray[3].Y -= y;
            selecterarray[4].Y -= y;
            selecterarray[5].Y -= y;
            return (selecterarray);
        }

		/// <summary>
		/// Each call takes one step of the selector quad toward the selected quad, offset by 0.15:
		/// X moves first, and Y only moves once X matches exactly. selectIndex*6+2 must lie within
		/// verticesarray, and selecterarray needs six vertices.
		/// </summary>
		internal CustomVertex.PositionNormalTextured[] selectAnimation(CustomVertex.PositionNormalTextured[] verticesarray,CustomVertex.PositionNormalTextured[] selecterarray)
		{
			int selecter=selectIndex;			
			if(selecter>-1)
			{
				float destinationX= (float)(verticesarray[(selecter*6)].X-0.15);
				float destinationY= (float)(verticesarray[(selecter*6)+2].Y-0.15);
				if(selecterarray[0].X!=destinationX)
				{
					// Within 0.05 on either side, the X position snaps onto the target; this exact
					// equality is what allows the Y branches to run.
					if((selecterarray[0].X-0.05f<destinationX && selecterarray[0].X>destinationX) || (selecterarray[0].X+0.05f>destinationX && selecterarray[0].X<destinationX))
					{
                        selecterarray = moveSelector(selecterarray, (selecterarray[0].X - destinationX), 0);
					}
					else
					{	
                        // Closes a tenth of the gap per call; for example, a gap of 1.0 becomes
                        // 0.9, then 0.81, and so on until it drops under 0.05 and snaps.
                        selecterarray = moveSelector(selecterarray, ((selecterarray[0].X - destinationX)/10), 0);

					}

				}
				else if(selecterarray[0].Y>destinationY)
				{
					// A positive y in moveSelector lowers the quad, so this branch steps down by
					// 0.05 per call and snaps when within 0.05.
					if(selecterarray[0].Y-0.05f < destinationY)
					{
                        selecterarray = moveSelector(selecterarray, 0, (selecterarray[0].Y - destinationY));
					}
					else
					{
                        selecterarray = moveSelector(selecterarray, 0, 0.05f);
					}
				}
				else if(selecterarray[0].Y<destinationY)
				{

					if(selecterarray[0].Y+0.05f > destinationY)
					{
                        // Here the difference is negative, so it raises the quad up to the target.
                        selecterarray = moveSelector(selecterarray, 0, (selecterarray[0].Y - destinationY));
					}
					else
					{
                        selecterarray = moveSelector(selecterarray, 0, -(0.05f));
					}



				}

			}
			return(selecterarray);
		}

		

		/// <summary>
		/// Starts a frame and must be paired with endPaint. The camera sits at xCameraPos and looks
		/// at xCameraView on z = 0, so a gap between the two angles the view sideways.
		/// </summary>
		internal void SetUpCamera()
		{
			 device.Clear( ClearFlags.Target, Color.Black, 1.0f, 0 );
 
            device.BeginScene();     
                 
              device.VertexFormat = CustomVertex.PositionNormalTextured.Format;

                device.Transform.View = Matrix.LookAtLH( new Vector3( xCameraPos, 0.0f, zCameraPos ), new Vector3( xCameraView, 0.0f, 0.0f ), new Vector3( 0.0f, 1.0f, 0.0f ) );

		}
		/// <summary>
		/// Per-frame camera update. Both zoom branches are the same: for example, zoom=10 moves the
		/// camera 0.1 nearer and leaves zoom at 9.5, and z is then clamped to [1, 10].
		/// </summary>
		internal void cameraMove(int mousex)
		{
			if(sceneWidth!=0)
			{
				if(zoom>0)
				{
					zCameraPos-=0.01f*zoom;
				}
				else
					zCameraPos-=0.01f*zoom;
				zoom-=(0.05f*zoom);


				if(zCameraPos<1)
				{
					zCameraPos=1;
				}
				else if(zCameraPos>10)
				{
					zCameraPos=10;
				}


				if(mousex==lastMouseX)
				{
					movement=0;
				}
				// Decay the impulses by 5% before they are used.
				zGoingTo-=(0.05f*zGoingTo);
				goingTo-=(0.05f*goingTo);


				// Priority is zGoingTo beyond ±5, then goingTo beyond ±1, then arrow keys. For
				// example, goingTo=8 decays to 7.6, giving movement 1.9, so the view moves 0.057
				// this call.
				if(zGoingTo>5 || zGoingTo<-5)
					movement=(zGoingTo)/20;

				else if(goingTo>1 || goingTo<-1)
				{					
					movement=(goingTo)/4;
				}
				else if(arrowMovement!=0)
				{
					movement=arrowMovement*4;
				}
				else
					movement=0;

				// More than 1 unit behind the view, the camera chases 3% of the gap. Otherwise it
				// moves at 0.02·movement against the view's 0.03, so the camera trails.
				if(xCameraPos<xCameraView-1)
					xCameraPos-=0.03f*(xCameraPos-xCameraView);
				else if (xCameraPos>xCameraView+1)
					xCameraPos-=0.03f*(xCameraPos-xCameraView);
				else
					xCameraPos+=0.02f*movement;

				// The row extends into negative X, so 0 is the start of the row and -sceneWidth
				// its end.
				if(xCameraPos>0)
				{
					xCameraPos=0;
				}
				if(xCameraPos<-sceneWidth)
				{
					xCameraPos=-sceneWidth;
				}
				xCameraView+=0.03f*movement;
				if(xCameraView>0)
				{
					xCameraView=0;
				}
				if(xCameraView<-sceneWidth)
				{
					xCameraView=-sceneWidth;
				}


				// When idle, the camera steps 0.04 toward the view point and then snaps onto it.
				if(movement==0)
				{
					if(xCameraPos<xCameraView-0.04f)
						xCameraPos+=0.04f;
					else if (xCameraPos>xCameraView+0.04f)
						xCameraPos-=0.04f;
					else
						xCameraPos=xCameraView;
				}

				lastMouseX=mousex;
			}
		}
		/// <summary>
		/// Uses the same stepping as the idle branch of cameraMove. It returns true once the camera
		/// sits on the view point, and false while it is still moving or when there is no scene.
		/// </summary>
		internal bool stopCamera()
		{
			if(nbrOfCovers>0 && sceneWidth!=0)
			{
			if(xCameraPos<xCameraView-0.04f)
				xCameraPos+=0.04f;
			else if (xCameraPos>xCameraView+0.04f)
				xCameraPos-=0.04f;
			else
			{
				xCameraPos=xCameraView;
				return(true);
			}
			}
			return(false);
		}
        /// <summary>
        /// World width at z = 0 across the top screen row; it is positive because the left edge has
        /// the larger X, and it is 0 when width is 0.
        /// </summary>
        public float visibleWidth()
        {
            Microsoft.DirectX.Vector3 pos = calculateWorldPoint(0, 0);
            return (pos.X - (calculateWorldPoint(width, 0).X));
        }


        #region Gradient Rectangle
        /// <summary>
        /// Create gradient
        /// </summary>
        /// <param name="FlipHeight"></param>
        /// <param name="m_store"></param>
        /// <returns></returns>
        private byte[] GradientRectangle(int FlipHeight, Image m_store)
        {
            //Height for bytes
            int Bytes = (m_store.Width * FlipHeight) * 4;
            //Array for holding our bytes
            byte[] TempBytes = new byte[Bytes];
            //Rectangle that is same size of our image
            Rectangle GradientRect = new Rectangle(0, 0, m_store.Width, FlipHeight);
            //Create gradient in a linear brush top to bottom
            LinearGradientBrush br = new LinearGradientBrush(GradientRect, Color.FromArgb(120, Color.Green), Color.FromArgb(0, Color.Red), 90f);
            //Create bitmap for using on to lay out image
            Bitmap bitmap = new Bitmap(m_store.Width, FlipHeight);
            // At an angle of 90 the brush runs top to bottom, from alpha 120 to alpha 0.
            // Format32bppArgb stores bytes as B,G,R,A, and its rows have no padding, so
            // Width·4·rows bytes cover the whole bitmap.
            using (Graphics gfx = Graphics.FromImage(bitmap))
            //Create graphics
            {
                //Draw rect using our graphics and brush
                gfx.FillRectangle(br, GradientRect);
            } //We dispose after we are done with it
            //Lock the bits of our gradient
            BitmapData imgdata = bitmap.LockBits(GradientRect, ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            //Start point
            IntPtr mem = imgdata.Scan0;
            //Copy bits to our array
            Marshal.Copy(mem, TempBytes, 0, Bytes);
            //Unlock and dispose of the gradient and its brush
            bitmap.UnlockBits(imgdata);
            // The byte array is a separate copy, so the bitmap and brush can be released before it
            // is returned.
            bitmap.Dispose();
            br.Dispose();
            //Return array
            return TempBytes;
        }
        #endregion
        #region FlipImage
        /// <summary>
        /// Create stuff
        /// </summary>
        /// <param name="m_store"></param>
        /// <returns></returns>
        internal Image FlipImage(Image m_store)
        {
            //Get height
            int FlipHeight = (m_store.Height / 2);
            //Get new image dimensions
            int NewHeight = m_store.Height + FlipHeight;
            //Create a new image with new rect
            Bitmap FinalImage = new Bitmap(m_store.Width, NewHeight);
            //New rectangle
            //We want this to be a flip of our original image
            Rectangle ImgRect = new Rectangle(0, m_store.Height, m_store.Width, FlipHeight);
            //Setup graphics
            using (Graphics gfx = Graphics.FromImage(FinalImage))
            {
                //Clone original image
                Image flipImg = (Image)m_store.Clone();
                //Draw original on final image
                gfx.DrawImageUnscaled(m_store, 0, 0);
                //Flip the image on its new y axis
                flipImg.RotateFlip(RotateFlipType.Rotate180FlipX);
                //Draw the flip on the final image
                gfx.DrawImage(flipImg, 0, m_store.Height, new Rectangle(0, 0, m_store.Width, FlipHeight), GraphicsUnit.Pixel);
                //Dispose of the clone
                flipImg.Dispose();
                //Flip part of the final image
                BitmapData FinalData = FinalImage.LockBits(ImgRect, ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                //Get bytes per pixel
                int Bytes = (m_store.Width * FlipHeight) * 4;
                //Array for final image RGBA
                byte[] pixels = new byte[Bytes];
                //Get the gradient in bytes
                byte[] gradient = GradientRectangle(FlipHeight, m_store);
                //Start point
                IntPtr start = FinalData.Scan0;
                //Copy image bytes
                Marshal.Copy(start, pixels, 0, Bytes);
                //Go to our final image alpha
                for (int i = 3; i < gradient.Length; i += 4)
                    //Apply gradient alpha to our image alpha
                    pixels[i] = gradient[i];
                //Update the image
                Marshal.Copy(pixels, 0, start, Bytes);
                //Unlock the image
                FinalImage.UnlockBits(FinalData);
            } //And we are done
            // The result is the original with half its height added below. That strip shows the
            // bottom half mirrored, with its alpha replaced by the gradient; for example, a
            // 200×300 image becomes 200×450.
            return FinalImage;
        }
        #endregion

        /// <summary>
        /// Same steps as FlipImage, but the reflection is a quarter of the height; for example,
        /// 200×300 becomes 200×375, mirroring the bottom 75 rows.
        /// </summary>
        internal Image FlipImageDev(Bitmap m_store)
        {
            //Get height
            int FlipHeight = (m_store.Height / 4);
            //Get new image dimensions
            int NewHeight = m_store.Height + FlipHeight;
            //Create a new image with new rect
            Bitmap FinalImage = new Bitmap(m_store.Width, NewHeight);
            //New rectangle
            //We want this to be a flip of our original image
            Rectangle ImgRect = new Rectangle(0, m_store.Height, m_store.Width, FlipHeight);
            //Setup graphics
            using (Graphics gfx = Graphics.FromImage(FinalImage))
            {
                //Clone original image
                Image flipImg = (Image)m_store.Clone();
                //Draw original on final image
                gfx.DrawImageUnscaled(m_store, 0, 0);
                //Flip the image on its new y axis
                flipImg.RotateFlip(RotateFlipType.Rotate180FlipX);
                //Draw the flip on the final image
                gfx.DrawImage(flipImg, 0, m_store.Height, new Rectangle(0, 0, m_store.Width, FlipHeight), GraphicsUnit.Pixel);
                //Dispose of the clone
                flipImg.Dispose();
                //Flip part of the final image
                BitmapData FinalData = FinalImage.LockBits(ImgRect, ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                //Get bytes per pixel
                int Bytes = (m_store.Width * FlipHeight) * 4;
                //Array for final image RGBA
                byte[] pixels = new byte[Bytes];
                //Get the gradient in bytes
                byte[] gradient = GradientRectangle(FlipHeight, m_store);
                //Start point
                IntPtr start = FinalData.Scan0;
                //Copy image bytes
                Marshal.Copy(start, pixels, 0, Bytes);
                //Go to our final image alpha
                for (int i = 3; i < gradient.Length; i += 4)
                    //Apply gradient alpha to our image alpha
                    pixels[i] = gradient[i];
                //Update the image
                Marshal.Copy(pixels, 0, start, Bytes);
                //Unlock the image
                FinalImage.UnlockBits(FinalData);
            } //And we are done
            return FinalImage;
        }

        /// <summary>
        /// Halves each dimension with integer division; for example, 201×301 becomes 100×150. A
        /// side of 1 gives 0, which Bitmap rejects with an ArgumentException.
        /// </summary>
        public Image ResizeBitmap(Image b)
        {
            Image result = new Bitmap(b.Width / 2, b.Height / 2);
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(result))
                g.DrawImage(b, 0, 0, b.Width / 2, b.Height / 2);
            return result;
        }
        /// <summary>
        /// Runs a full collection and waits for finalizers, so handles held by finalizable objects
        /// are released. On NT it then passes -1,-1, which asks Windows to trim the process working
        /// set as far as possible.
        /// </summary>
        public void FlushMemory()  
{  
  GC.Collect();  
  GC.WaitForPendingFinalizers();  
  if (Environment.OSVersion.Platform == PlatformID.Win32NT)  
  {  
    SetProcessWorkingSetSize(System.Diagnostics.Process.GetCurrentProcess().Handle,  
          -1, -1);  
  }  
}  
		/// <summary>
		/// Tries hardware vertex processing and falls back to software on any exception.
		/// Source-alpha blending makes the gradient alpha of the reflections visible, clamp
		/// addressing stops edge texels from wrapping, and with lighting off the normals have no
		/// effect.
		/// </summary>
		public void InitializeDevice(IntPtr windowHandle, int width, int height)
		{
			PresentParameters pres = new PresentParameters();
			
			pres.Windowed=true;
            pres.BackBufferWidth = width;
            pres.BackBufferHeight = height;
			pres.SwapEffect= SwapEffect.Discard;
			pres.AutoDepthStencilFormat=DepthFormat.D16;
			try
			{
                device = new Device(0, DeviceType.Hardware, windowHandle, CreateFlags.HardwareVertexProcessing, pres);

			}catch(Exception)
			{
                device = new Device(0, DeviceType.Hardware, windowHandle, CreateFlags.SoftwareVertexProcessing, pres);
			}
			device.RenderState.SourceBlend = Blend.SourceAlpha;
			device.RenderState.DestinationBlend = Blend.InvSourceAlpha;
			device.RenderState.AlphaBlendEnable=true;			

			device.SamplerState[0].MinFilter=TextureFilter.Linear;
			device.SamplerState[0].MagFilter=TextureFilter.Linear;
			device.SamplerState[0].AddressU=TextureAddress.Clamp;
			device.SamplerState[0].AddressV=TextureAddress.Clamp;
			device.RenderState.Lighting = false;
			device.DeviceResizing +=new CancelEventHandler(device_DeviceResizing);

            // The projection is rebuilt by transformView with the same field of view and clip
            // planes; keep the two in step, or picking through calculateWorldPoint will disagree
            // with what is drawn after a resize.
            device.Transform.Projection = Matrix.PerspectiveFovLH((float)Math.PI / 4, (float)width / (float)height, 0.3f, 100.0f);

		}

		private void device_DeviceResizing(object sender, CancelEventArgs e)
		{
			// Automatic device reset on resize is cancelled; the projection is adjusted through
			// transformView instead.
			e.Cancel=true;
		}


		
		/// <summary>
		/// After Dispose, any further call that touches the device fails, so this must come last.
		/// </summary>
		internal void close()
		{
			device.Clear( ClearFlags.Target, Color.Black, 1.0f, 0 );
			device.Dispose();
		}

		/// <summary>
		/// Only the projection changes here; the width and height fields used for picking must be
		/// updated by the caller. A Height of 0 gives an infinite aspect ratio.
		/// </summary>
		internal void transformView(int Width, int Height)
		{
			device.Transform.Projection=Matrix.PerspectiveFovLH((float)Math.PI/4,(float)Width/(float)Height,0.3f,100.0f);
		}
		/// <summary>
		/// Closes the scene opened by SetUpCamera and shows the back buffer.
		/// </summary>
		internal void endPaint()
		{
			device.EndScene();

			device.Present();
		}
	}
}
