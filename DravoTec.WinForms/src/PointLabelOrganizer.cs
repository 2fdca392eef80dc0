using DravoTec.WinForms.Internal;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
namespace DravoTec.WinForms{public class PointLabelOrganizer:IRequiresAmbient,IPersistable{private const double DefaultMaximumCollisions=0.5;private const int DefaultMaximumTime=50;IAmbient ambient;ArrayList labels;ArrayList arranged;int elapsedTime;int maximumTime;double maximumCollisions;bool enabled;bool autoArrange;bool cache;int labelIndex;bool savedAutoArrange;public PointLabelOrganizer()
{this.maximumTime=50;this.maximumCollisions=0.5;this.cache=true;}void IRequiresAmbient.SetAmbient(IAmbient ambient)
{this.ambient=ambient;}void IPersistable.Serialize(bool reading,IPersistBase persist)
{persist.Serialize("Cache",ref this.cache,true);persist.Serialize("Enabled",ref this.enabled,false);persist.Serialize("AutoArrange",ref this.autoArrange,false);persist.Serialize("MaximumCollisions",ref this.maximumCollisions,0.5);persist.Serialize("MaximumTime",ref this.maximumTime,50);}internal void Reset()
{this.labelIndex=0;labels=new ArrayList();}internal void DisposeItems()
{foreach(PointLabel label in labels)
{label.Dispose();}labels=null;if(!this.cache)
{this.ClearCache();}}internal void AddLabel(DrawText drawText,string text,Point anchor,int offset,Font font,Brush background,Pen border)
{PointLabel label;label=new PointLabel(drawText,text,anchor,offset,font,background,border);labels.Add(label);if(this.autoArrange&&arranged!=null&&this.labelIndex<arranged.Count&&label.Equals(arranged[labelIndex]))
{((PointLabel)arranged[labelIndex]).CopyStyleFrom(label);}else
{this.ClearCache();}this.labelIndex++;}internal void Draw(IGraphicsEx graphics,bool byLineDirection)
{ArrayList list;this.MeasureAll(graphics);if(arranged!=null&&this.labelIndex<arranged.Count)
{this.ClearCache();}if(arranged==null&&this.autoArrange)
{this.Arrange(byLineDirection,false,false);}list=arranged;if(list==null)
{list=labels;}StringFormat format;format=new StringFormat();format.FormatFlags|=StringFormatFlags.NoWrap|StringFormatFlags.NoClip;format.Trimming=StringTrimming.None;foreach(PointLabel label in list)
{if(label.IsActive())
{label.Paint(graphics,format);}}format.Dispose();}void MeasureAll(IGraphicsEx graphics)
{foreach(PointLabel label in labels)
{label.Measure(graphics);}}void Arrange(bool byLineDirection,bool useOverlapArea,bool tryCommonSlot)
{arranged=new ArrayList(labels);int start=System.Environment.TickCount;ArrayList list=arranged;if(byLineDirection)
{float lastX=float.NaN,lastY=float.NaN;float prevX=float.NaN,prevY=float.NaN;PointLabel previous=null;int turns=0;foreach(PointLabel label in list)
{Point anchor=label.GetAnchor();float x=anchor.X;float y=anchor.Y;if(!float.IsNaN(lastX)&&!float.IsNaN(prevX))
{double previousSlope=(lastX-prevX)/(lastY-prevY);double slope=(x-lastX)/(y-lastY);if(previousSlope*slope<0d)
{previous.SetSlot(previousSlope<0d?PlacementSlot.Bottom:PlacementSlot.Top);}else
{if(turns%2==1)
{slope*=-1d;}if(slope<0d)
{if(slope>-1d)
{previous.SetSlot(slope>-0.25?PlacementSlot.Right:PlacementSlot.BottomLeft);}else
{previous.SetSlot(slope<-4d?PlacementSlot.Bottom:PlacementSlot.BottomRight);}}else
{if(slope<1d)
{previous.SetSlot(slope<0.25?PlacementSlot.Left:PlacementSlot.TopRight);}else
{previous.SetSlot(slope>4d?PlacementSlot.Top:PlacementSlot.TopLeft);}}}previous.SetPlacement((PlacementFlags)(255&~(int)previous.GetSlotPlacement()));turns++;}prevX=lastX;prevY=lastY;lastX=x;lastY=y;previous=label;}}else if(tryCommonSlot)
{double bestScore=double.PositiveInfinity;PlacementSlot bestSlot=PlacementSlot.Bottom;PlacementSlot slot=PlacementSlot.Bottom;foreach(PointLabel label in list)
{label.SetSlot(PlacementSlot.Bottom);}do
{double score=0d;foreach(PointLabel label in list)
{if(!label.IsPlacementFree())
{score=double.PositiveInfinity;break;}foreach(PointLabel other in list)
{double area=label.GetOverlapArea(other);score+=useOverlapArea?area:area>0d?1:0;}}if(score<bestScore)
{bestScore=score;bestSlot=slot;}foreach(PointLabel label in list)
{label.AdvanceSlot();slot=label.GetSlot();}}while(slot!=PlacementSlot.Bottom);if(!double.IsPositiveInfinity(bestScore))
{foreach(PointLabel label in list)
{label.SetSlot(bestSlot);}}}int collisions=0;foreach(PointLabel label in list)
{bool colliding=false;foreach(PointLabel other in list)
{if(label!=other&&label.Overlaps(other))
{colliding=true;}}if(colliding)
{collisions++;}}bool moved;int previousCollisions;do
{moved=false;previousCollisions=collisions;collisions=0;try
{foreach(PointLabel label in list)
{bool colliding=false;foreach(PointLabel other in list)
{if(label==other)
{continue;}if(!label.Overlaps(other))
{continue;}colliding=true;if(label.TryPlaceAgainst(other))
{moved=true;}}if(colliding)
{collisions++;}}}
catch
{moved=false;}if(collisions>previousCollisions)
{break;}arranged=new ArrayList();foreach(PointLabel label in list)
{arranged.Add(label.Clone());}elapsedTime=System.Environment.TickCount-start;if(elapsedTime>this.maximumTime)
{break;}}while(moved);if(!moved)
{return;}if(collisions>arranged.Count*this.maximumCollisions)
{arranged=labels;}foreach(PointLabel label in arranged)
{foreach(PointLabel other in arranged)
{if(label.IsActive()&&other.IsActive()&&label!=other&&label.Overlaps(other))
{other.SetActive(false);}}}}void ClearCache()
{arranged=null;}void Repaint()
{if(ambient!=null)
{((IAmbientDisplay)ambient).Repaint();}}internal void DisableAutoArrange()
{this.savedAutoArrange=this.autoArrange;this.autoArrange=false;}internal void RestoreAutoArrange()
{this.autoArrange=this.savedAutoArrange;this.ClearCache();if(this.autoArrange)
{this.Repaint();}}[NotifyParentProperty(true)]
[DefaultValue(50)]
[EldevexDescription("PointLabelOrganizer.MaximumTime")]
public int MaximumTime{get
{return this.maximumTime;}set
{this.maximumTime=value;}}[EldevexDescription("PointLabelOrganizer.MaximumCollisions")]
[DefaultValue(0.5)]
[NotifyParentProperty(true)]
public double MaximumCollisions{get
{return this.maximumCollisions;}set
{this.maximumCollisions=value;this.ClearCache();this.Repaint();}}[NotifyParentProperty(true)]
[DefaultValue(false)]
[EldevexDescription("PointLabelOrganizer.Enabled")]
public bool Enabled{get
{return this.enabled;}set
{this.enabled=value;this.ClearCache();this.Repaint();}}[NotifyParentProperty(true)]
[DefaultValue(false)]
[EldevexDescription("PointLabelOrganizer.AutoArrange")]
public bool AutoArrange{get
{return this.autoArrange;}set
{this.autoArrange=value;if(this.autoArrange)
{this.enabled=true;}this.ClearCache();this.Repaint();}}[NotifyParentProperty(true)]
[DefaultValue(true)]
[EldevexDescription("PointLabelOrganizer.Cache")]
public bool Cache{get
{return this.cache;}set
{this.cache=value;if(!this.cache)
{this.ClearCache();}}}private class PointLabel:IDisposable{private Point anchor;private int width;private int height;private string text;private Brush background;private Pen border;private Color color;private Font font;private int offset,originalOffset,slotIndex,savedSlot;private PlacementFlags flags,savedFlags;private bool active;public PointLabel(DrawText drawText,string text,Point anchor,int offset,Font font,Brush background,Pen border)
{this.text=text;this.anchor=anchor;originalOffset=this.offset=offset;this.active=true;this.font=font;this.background=background;this.border=border;color=drawText.Color;for(int index=0;index<Placements.Length;index++)
{if(Placements[index].HorizontalAlignment!=drawText.Alignment)
{continue;}if(Placements[index].VerticalAlignment!=drawText.LineAlignment)
{continue;}savedSlot=slotIndex=index;}}public void Dispose()
{if(background!=null)
{background.Dispose();}if(border!=null)
{border.Dispose();}}public void CopyStyleFrom(PointLabel other)
{background=other.background;border=other.border;}public override bool Equals(object obj)
{PointLabel other=obj as PointLabel;if(other==null)
{return false;}if(text!=other.text)
{return false;}if((object)font!=(object)other.font)
{return false;}if(anchor!=other.anchor)
{return false;}if(savedSlot!=other.savedSlot)
{return false;}return originalOffset==other.originalOffset;}public override int GetHashCode()
{return base.GetHashCode();}public Point GetAnchor()
{return anchor;}public PlacementFlags GetPlacement()
{return flags;}public void SetPlacement(PlacementFlags placement)
{savedFlags=flags=placement;}public Rectangle GetBounds()
{RectangleF bounds=GetBoundsF();return new Rectangle((int)bounds.Left,(int)bounds.Top,(int)bounds.Width,(int)bounds.Height);}public RectangleF GetBoundsF()
{double angle=Placements[slotIndex].Angle;PlacementFlags placement=Placements[slotIndex].Placement;double radians=angle/180.0*System.Math.PI;int dx=(int)(System.Math.Cos(radians)*offset);int dy=(int)(System.Math.Sin(radians)*offset);float x=anchor.X;float y=anchor.Y;switch(placement)
{case PlacementFlags.BottomRight:x-=width-dx;y-=height+dy;break;case PlacementFlags.Bottom:x-=(width+1)/2;y-=height+dy;break;case PlacementFlags.BottomLeft:x+=dx;y-=height+dy;break;case PlacementFlags.Right:x-=width-dx;y-=(height+1)/2;break;case PlacementFlags.Left:x+=dx;y-=(height+1)/2;break;case PlacementFlags.TopRight:x-=width-dx;y-=dy;break;case PlacementFlags.Top:x-=(width+1)/2;y-=dy;break;case PlacementFlags.TopLeft:x+=dx;y-=dy;break;default:break;}return new RectangleF(x,y,(float)width,(float)height);}public Point GetConnectionPoint()
{PlacementFlags placement=Placements[slotIndex].Placement;Rectangle bounds=this.GetBounds();switch(placement)
{case PlacementFlags.BottomRight:return new Point(bounds.Right,bounds.Bottom);case PlacementFlags.Bottom:return new Point((bounds.Left+bounds.Right+1)/2,bounds.Bottom);case PlacementFlags.BottomLeft:return new Point(bounds.Left,bounds.Bottom);case PlacementFlags.Right:return new Point(bounds.Right,(bounds.Bottom+bounds.Top+1)/2);case PlacementFlags.Left:return new Point(bounds.Left,(bounds.Bottom+bounds.Top+1)/2);case PlacementFlags.TopRight:return new Point(bounds.Right,bounds.Top);case PlacementFlags.Top:return new Point((bounds.Left+bounds.Right+1)/2,bounds.Top);case PlacementFlags.TopLeft:return new Point(bounds.Left,bounds.Top);default:break;}return Point.Empty;}public bool Overlaps(PointLabel other)
{RectangleF bounds=this.GetBoundsF();RectangleF otherBounds=other.GetBoundsF();if(this.active&&other.active&&bounds.IntersectsWith(otherBounds))
{return true;}Point point=this.GetAnchor();RectangleF anchorRect=new RectangleF(point.X-3,point.Y-3,6f,6f);Point otherPoint=other.GetAnchor();RectangleF otherAnchorRect=new RectangleF(otherPoint.X-3,otherPoint.Y-3,6f,6f);if(bounds.IntersectsWith(otherAnchorRect))
{return true;}return otherBounds.IntersectsWith(anchorRect);}public double GetOverlapArea(PointLabel other)
{RectangleF bounds=this.GetBoundsF();RectangleF otherBounds=other.GetBoundsF();Point point=this.GetAnchor();RectangleF anchorRect=new RectangleF(point.X-3,point.Y-3,6f,6f);Point otherPoint=other.GetAnchor();RectangleF otherAnchorRect=new RectangleF(otherPoint.X-3,otherPoint.Y-3,6f,6f);bounds.Intersect(otherAnchorRect);otherBounds.Intersect(anchorRect);RectangleF common=bounds;common.Intersect(otherBounds);return common.Width*common.Height+bounds.Width*bounds.Height+otherBounds.Width*otherBounds.Height;}public PlacementSlot GetSlot()
{return(PlacementSlot)slotIndex;}public void SetSlot(PlacementSlot slot)
{savedSlot=slotIndex=(int)slot;}public bool IsActive()
{return this.active;}public void SetActive(bool value)
{this.active=value;}public override string ToString()
{return text;}public void Measure(IGraphicsEx graphics)
{SizeF size=graphics.MeasureString(text,font);width=(int)size.Width;height=(int)size.Height;}public bool IsPlacementFree()
{PlacementFlags placement=this.GetSlotPlacement();return(placement&flags)==0;}public void AdvanceSlot()
{slotIndex=(slotIndex+1)%Placements.Length;}public PlacementFlags GetSlotPlacement()
{return Placements[slotIndex].Placement;}public void PlaceWithin(RectangleF area)
{int previousIndex=slotIndex,count=Placements.Length;savedFlags=(PlacementFlags)0;for(slotIndex=0;slotIndex<count;slotIndex++)
{if(!area.Contains(this.GetBounds()))
{savedFlags|=Placements[slotIndex].Placement;}}slotIndex=previousIndex;flags=savedFlags;}public bool TryPlaceAgainst(PointLabel other)
{bool moved;Point point=this.GetAnchor();Point otherPoint=other.GetAnchor();double radians=System.Math.Atan2(otherPoint.Y-point.Y,otherPoint.X-point.X);double angle=radians*57.29577951308232;if(angle<0)
{angle+=360;}if(angle<22.5)
{flags|=PlacementFlags.Left;}else if(angle<67.5)
{flags|=PlacementFlags.BottomLeft;}else if(angle<112.5)
{flags|=PlacementFlags.Bottom;}else if(angle<157.5)
{flags|=PlacementFlags.BottomRight;}else if(angle<202.5)
{flags|=PlacementFlags.Right;}else if(angle<247.5)
{flags|=PlacementFlags.TopRight;}else if(angle<292.5)
{flags|=PlacementFlags.Top;}else if(angle<337.5)
{flags|=PlacementFlags.TopLeft;}else
{flags|=PlacementFlags.Left;}flags|=this.GetSlotPlacement();if(flags==PlacementFlags.Any)
{offset++;flags=savedFlags;slotIndex=savedSlot;return true;}slotIndex=savedSlot;moved=false;while(!this.IsPlacementFree())
{this.AdvanceSlot();moved=true;}return moved;}public PointLabel Clone()
{PointLabel copy=(PointLabel)MemberwiseClone();flags=savedFlags;slotIndex=0;return copy;}public void Paint(IGraphicsEx graphics,StringFormat format)
{Rectangle bounds=this.GetBounds();if(background!=null)
{graphics.FillRectangle(background,bounds);}if(border!=null)
{graphics.DrawRectangle(border,bounds);Point connection=this.GetConnectionPoint();graphics.DrawLine(border,connection.X,connection.Y,anchor.X,anchor.Y);}Brush brush=new SolidBrush(color);graphics.DrawString(text,font,brush,(RectangleF)bounds,format);brush.Dispose();}private static PlacementEntry[] Placements={new PlacementEntry(StringAlignment.Center,StringAlignment.Far,PlacementFlags.Bottom,90.0),new PlacementEntry(StringAlignment.Center,StringAlignment.Near,PlacementFlags.Top,270.0),new PlacementEntry(StringAlignment.Near,StringAlignment.Center,PlacementFlags.Left,0),new PlacementEntry(StringAlignment.Far,StringAlignment.Center,PlacementFlags.Right,180.0),new PlacementEntry(StringAlignment.Far,StringAlignment.Far,PlacementFlags.BottomRight,135.0),new PlacementEntry(StringAlignment.Near,StringAlignment.Far,PlacementFlags.BottomLeft,45.0),new PlacementEntry(StringAlignment.Far,StringAlignment.Near,PlacementFlags.TopRight,225.0),new PlacementEntry(StringAlignment.Near,StringAlignment.Near,PlacementFlags.TopLeft,315.0)};private struct PlacementEntry{public StringAlignment HorizontalAlignment;public StringAlignment VerticalAlignment;public PlacementFlags Placement;public double Angle;public PlacementEntry(StringAlignment horizontalAlignment,StringAlignment verticalAlignment,PlacementFlags placement,double angle)
{HorizontalAlignment=horizontalAlignment;VerticalAlignment=verticalAlignment;Placement=placement;Angle=angle;}}}private enum PlacementFlags:int
{BottomRight=1,Bottom=2,BottomLeft=4,Right=8,Left=16,TopRight=32,Top=64,TopLeft=128,Any=255}private enum PlacementSlot:int
{Bottom=0,Top=1,Left=2,Right=3,BottomRight=4,BottomLeft=5,TopRight=6,TopLeft=7}}}
