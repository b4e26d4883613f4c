#pragma warning disable 1591

namespace WeldeLia {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource {
		
		static Resource() {
			Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public Resource() {
		}
		
		public static void UpdateIdValues() {
			global::SlidingMenu.Resource.Attribute.behindOffset = global::WeldeLia.Resource.Attribute.behindOffset;
			global::SlidingMenu.Resource.Attribute.behindScrollScale = global::WeldeLia.Resource.Attribute.behindScrollScale;
			global::SlidingMenu.Resource.Attribute.behindWidth = global::WeldeLia.Resource.Attribute.behindWidth;
			global::SlidingMenu.Resource.Attribute.fadeDegree = global::WeldeLia.Resource.Attribute.fadeDegree;
			global::SlidingMenu.Resource.Attribute.fadeEnabled = global::WeldeLia.Resource.Attribute.fadeEnabled;
			global::SlidingMenu.Resource.Attribute.mode = global::WeldeLia.Resource.Attribute.mode;
			global::SlidingMenu.Resource.Attribute.selectorDrawable = global::WeldeLia.Resource.Attribute.selectorDrawable;
			global::SlidingMenu.Resource.Attribute.selectorEnabled = global::WeldeLia.Resource.Attribute.selectorEnabled;
			global::SlidingMenu.Resource.Attribute.shadowDrawable = global::WeldeLia.Resource.Attribute.shadowDrawable;
			global::SlidingMenu.Resource.Attribute.shadowWidth = global::WeldeLia.Resource.Attribute.shadowWidth;
			global::SlidingMenu.Resource.Attribute.touchModeAbove = global::WeldeLia.Resource.Attribute.touchModeAbove;
			global::SlidingMenu.Resource.Attribute.touchModeBehind = global::WeldeLia.Resource.Attribute.touchModeBehind;
			global::SlidingMenu.Resource.Attribute.viewAbove = global::WeldeLia.Resource.Attribute.viewAbove;
			global::SlidingMenu.Resource.Attribute.viewBehind = global::WeldeLia.Resource.Attribute.viewBehind;
			global::SlidingMenu.Resource.Id.fullscreen = global::WeldeLia.Resource.Id.fullscreen;
			global::SlidingMenu.Resource.Id.left = global::WeldeLia.Resource.Id.left;
			global::SlidingMenu.Resource.Id.margin = global::WeldeLia.Resource.Id.margin;
			global::SlidingMenu.Resource.Id.right = global::WeldeLia.Resource.Id.right;
			global::SlidingMenu.Resource.Id.selected_view = global::WeldeLia.Resource.Id.selected_view;
			global::SlidingMenu.Resource.Id.slidingmenumain = global::WeldeLia.Resource.Id.slidingmenumain;
			global::SlidingMenu.Resource.Layout.slidingmenumain = global::WeldeLia.Resource.Layout.slidingmenumain;
			global::SlidingMenu.Resource.String.library_name = global::WeldeLia.Resource.String.library_name;
			global::SlidingMenu.Resource.Styleable.SlidingMenu = global::WeldeLia.Resource.Styleable.SlidingMenu;
			global::SlidingMenu.Resource.Styleable.SlidingMenu_behindOffset = global::WeldeLia.Resource.Styleable.SlidingMenu_behindOffset;
			global::SlidingMenu.Resource.Styleable.SlidingMenu_behindScrollScale = global::WeldeLia.Resource.Styleable.SlidingMenu_behindScrollScale;
			global::SlidingMenu.Resource.Styleable.SlidingMenu_behindWidth = global::WeldeLia.Resource.Styleable.SlidingMenu_behindWidth;
			global::SlidingMenu.Resource.Styleable.SlidingMenu_fadeDegree = global::WeldeLia.Resource.Styleable.SlidingMenu_fadeDegree;
			global::SlidingMenu.Resource.Styleable.SlidingMenu_fadeEnabled = global::WeldeLia.Resource.Styleable.SlidingMenu_fadeEnabled;
			global::SlidingMenu.Resource.Styleable.SlidingMenu_mode = global::WeldeLia.Resource.Styleable.SlidingMenu_mode;
			global::SlidingMenu.Resource.Styleable.SlidingMenu_selectorDrawable = global::WeldeLia.Resource.Styleable.SlidingMenu_selectorDrawable;
			global::SlidingMenu.Resource.Styleable.SlidingMenu_selectorEnabled = global::WeldeLia.Resource.Styleable.SlidingMenu_selectorEnabled;
			global::SlidingMenu.Resource.Styleable.SlidingMenu_shadowDrawable = global::WeldeLia.Resource.Styleable.SlidingMenu_shadowDrawable;
			global::SlidingMenu.Resource.Styleable.SlidingMenu_shadowWidth = global::WeldeLia.Resource.Styleable.SlidingMenu_shadowWidth;
			global::SlidingMenu.Resource.Styleable.SlidingMenu_touchModeAbove = global::WeldeLia.Resource.Styleable.SlidingMenu_touchModeAbove;
			global::SlidingMenu.Resource.Styleable.SlidingMenu_touchModeBehind = global::WeldeLia.Resource.Styleable.SlidingMenu_touchModeBehind;
			global::SlidingMenu.Resource.Styleable.SlidingMenu_viewAbove = global::WeldeLia.Resource.Styleable.SlidingMenu_viewAbove;
			global::SlidingMenu.Resource.Styleable.SlidingMenu_viewBehind = global::WeldeLia.Resource.Styleable.SlidingMenu_viewBehind;
		}
		
		public class Animation {
			
			// aapt resource value: 0x7f040000
			public const int fade = 2130968576;
			
			// aapt resource value: 0x7f040001
			public const int fadein = 2130968577;
			
			// aapt resource value: 0x7f040002
			public const int rotation = 2130968578;
			
			// aapt resource value: 0x7f040003
			public const int slide_in_bottom = 2130968579;
			
			// aapt resource value: 0x7f040004
			public const int slide_in_left = 2130968580;
			
			// aapt resource value: 0x7f040005
			public const int slide_in_top = 2130968581;
			
			// aapt resource value: 0x7f040006
			public const int slide_out_bottom = 2130968582;
			
			// aapt resource value: 0x7f040007
			public const int slide_out_right = 2130968583;
			
			// aapt resource value: 0x7f040008
			public const int slide_out_top = 2130968584;
			
			// aapt resource value: 0x7f040009
			public const int cner_from_right = 2130968585;
			
			// aapt resource value: 0x7f04000a
			public const int slide_from_left = 2130968586;
			
			// aapt resource value: 0x7f04000b
			public const int slide_from_right = 2130968587;
			
			static Animation() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Animation() {
			}
		}
		
		public class Attribute {
			
			// aapt resource value: 0x7f010000
			public const int mode = 2130771968;
			
			// aapt resource value: 0x7f010001
			public const int viewAbove = 2130771969;
			
			// aapt resource value: 0x7f010002
			public const int viewBehind = 2130771970;
			
			// aapt resource value: 0x7f010003
			public const int behindOffset = 2130771971;
			
			// aapt resource value: 0x7f010004
			public const int behindWidth = 2130771972;
			
			// aapt resource value: 0x7f010005
			public const int behindScrollScale = 2130771973;
			
			// aapt resource value: 0x7f010006
			public const int touchModeAbove = 2130771974;
			
			// aapt resource value: 0x7f010007
			public const int touchModeBehind = 2130771975;
			
			// aapt resource value: 0x7f010008
			public const int shadowDrawable = 2130771976;
			
			// aapt resource value: 0x7f010009
			public const int shadowWidth = 2130771977;
			
			// aapt resource value: 0x7f01000a
			public const int fadeEnabled = 2130771978;
			
			// aapt resource value: 0x7f01000b
			public const int fadeDegree = 2130771979;
			
			// aapt resource value: 0x7f01000c
			public const int selectorEnabled = 2130771980;
			
			// aapt resource value: 0x7f01000d
			public const int selectorDrawable = 2130771981;
			
			static Attribute() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public class Color {
			
			// aapt resource value: 0x7f070015
			public const int ab_background = 2131165205;
			
			// aapt resource value: 0x7f070016
			public const int ab_bottom_shadow_1 = 2131165206;
			
			// aapt resource value: 0x7f070017
			public const int ab_bottom_shadow_2 = 2131165207;
			
			// aapt resource value: 0x7f070014
			public const int action_bar_title_color = 2131165204;
			
			// aapt resource value: 0x7f070006
			public const int assignmentblue = 2131165190;
			
			// aapt resource value: 0x7f070007
			public const int assignmentgrey = 2131165191;
			
			// aapt resource value: 0x7f070005
			public const int assignmentoffwhite = 2131165189;
			
			// aapt resource value: 0x7f070001
			public const int blueassignmentbutton = 2131165185;
			
			// aapt resource value: 0x7f070000
			public const int blueclick = 2131165184;
			
			// aapt resource value: 0x7f07000a
			public const int confirmationborder = 2131165194;
			
			// aapt resource value: 0x7f070018
			public const int disabledText = 2131165208;
			
			// aapt resource value: 0x7f070002
			public const int greybutton = 2131165186;
			
			// aapt resource value: 0x7f070004
			public const int greyheadertext = 2131165188;
			
			// aapt resource value: 0x7f070003
			public const int greyspinnertext = 2131165187;
			
			// aapt resource value: 0x7f07000c
			public const int historycolor = 2131165196;
			
			// aapt resource value: 0x7f070009
			public const int itemssearchcolor = 2131165193;
			
			// aapt resource value: 0x7f07000b
			public const int listviewdivider = 2131165195;
			
			// aapt resource value: 0x7f070013
			public const int main_background = 2131165203;
			
			// aapt resource value: 0x7f070008
			public const int navigationitemselected = 2131165192;
			
			// aapt resource value: 0x7f070019
			public const int textview_selector = 2131165209;
			
			// aapt resource value: 0x7f07001a
			public const int textview_selector_selected = 2131165210;
			
			// aapt resource value: 0x7f07000e
			public const int xam_blue = 2131165198;
			
			// aapt resource value: 0x7f07000f
			public const int xam_dark_blue = 2131165199;
			
			// aapt resource value: 0x7f070011
			public const int xam_gray = 2131165201;
			
			// aapt resource value: 0x7f070010
			public const int xam_green = 2131165200;
			
			// aapt resource value: 0x7f070012
			public const int xam_light_gray = 2131165202;
			
			// aapt resource value: 0x7f07000d
			public const int xam_purple = 2131165197;
			
			static Color() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color() {
			}
		}
		
		public class Dimension {
			
			// aapt resource value: 0x7f080001
			public const int list_padding = 2131230721;
			
			// aapt resource value: 0x7f080002
			public const int shadow_width = 2131230722;
			
			// aapt resource value: 0x7f080000
			public const int slidingmenu_offset = 2131230720;
			
			// aapt resource value: 0x7f080003
			public const int text_padding = 2131230723;
			
			static Dimension() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Dimension() {
			}
		}
		
		public class Drawable {
			
			// aapt resource value: 0x7f020000
			public const int active = 2130837504;
			
			// aapt resource value: 0x7f020001
			public const int avaLogin = 2130837505;
			
			// aapt resource value: 0x7f020002
			public const int back = 2130837506;
			
			// aapt resource value: 0x7f020003
			public const int bgLogin = 2130837507;
			
			// aapt resource value: 0x7f020004
			public const int bgnotice_16 = 2130837508;
			
			// aapt resource value: 0x7f020005
			public const int bgtrans = 2130837509;
			
			// aapt resource value: 0x7f020006
			public const int bin = 2130837510;
			
			// aapt resource value: 0x7f020007
			public const int bookmark = 2130837511;
			
			// aapt resource value: 0x7f020008
			public const int border = 2130837512;
			
			// aapt resource value: 0x7f020009
			public const int btn_ribbon_selector = 2130837513;
			
			// aapt resource value: 0x7f02000a
			public const int btnbookmark_selector = 2130837514;
			
			// aapt resource value: 0x7f02000b
			public const int btnfollowing_selector = 2130837515;
			
			// aapt resource value: 0x7f02000c
			public const int btnlastchapter_selector = 2130837516;
			
			// aapt resource value: 0x7f02000d
			public const int button_bg_color_selector = 2130837517;
			
			// aapt resource value: 0x7f02000e
			public const int button_bg_resource_dialog = 2130837518;
			
			// aapt resource value: 0x7f02000f
			public const int button_bg_resource_dialog_normal = 2130837519;
			
			// aapt resource value: 0x7f020010
			public const int button_bg_resource_dialog_pressed = 2130837520;
			
			// aapt resource value: 0x7f020011
			public const int button_remember_login_text = 2130837521;
			
			// aapt resource value: 0x7f020012
			public const int button_roundius = 2130837522;
			
			// aapt resource value: 0x7f020013
			public const int button_text_color = 2130837523;
			
			// aapt resource value: 0x7f020014
			public const int button_text_color_start_reading = 2130837524;
			
			// aapt resource value: 0x7f020015
			public const int button_text_color_storyNotRead = 2130837525;
			
			// aapt resource value: 0x7f020016
			public const int cate = 2130837526;
			
			// aapt resource value: 0x7f020017
			public const int check = 2130837527;
			
			// aapt resource value: 0x7f020018
			public const int close = 2130837528;
			
			// aapt resource value: 0x7f020019
			public const int complete = 2130837529;
			
			// aapt resource value: 0x7f02001a
			public const int copyright = 2130837530;
			
			// aapt resource value: 0x7f02001b
			public const int dns1 = 2130837531;
			
			// aapt resource value: 0x7f02001c
			public const int dns2 = 2130837532;
			
			// aapt resource value: 0x7f02001d
			public const int dns3 = 2130837533;
			
			// aapt resource value: 0x7f02001e
			public const int dns4 = 2130837534;
			
			// aapt resource value: 0x7f02001f
			public const int dns5 = 2130837535;
			
			// aapt resource value: 0x7f020020
			public const int down = 2130837536;
			
			// aapt resource value: 0x7f020021
			public const int e1 = 2130837537;
			
			// aapt resource value: 0x7f020022
			public const int e10 = 2130837538;
			
			// aapt resource value: 0x7f020023
			public const int e11 = 2130837539;
			
			// aapt resource value: 0x7f020024
			public const int e12 = 2130837540;
			
			// aapt resource value: 0x7f020025
			public const int e13 = 2130837541;
			
			// aapt resource value: 0x7f020026
			public const int e14 = 2130837542;
			
			// aapt resource value: 0x7f020027
			public const int e15 = 2130837543;
			
			// aapt resource value: 0x7f020028
			public const int e16 = 2130837544;
			
			// aapt resource value: 0x7f020029
			public const int e17 = 2130837545;
			
			// aapt resource value: 0x7f02002a
			public const int e18 = 2130837546;
			
			// aapt resource value: 0x7f02002b
			public const int e19 = 2130837547;
			
			// aapt resource value: 0x7f02002c
			public const int e2 = 2130837548;
			
			// aapt resource value: 0x7f02002d
			public const int e20 = 2130837549;
			
			// aapt resource value: 0x7f02002e
			public const int e21 = 2130837550;
			
			// aapt resource value: 0x7f02002f
			public const int e22 = 2130837551;
			
			// aapt resource value: 0x7f020030
			public const int e23 = 2130837552;
			
			// aapt resource value: 0x7f020031
			public const int e24 = 2130837553;
			
			// aapt resource value: 0x7f020032
			public const int e25 = 2130837554;
			
			// aapt resource value: 0x7f020033
			public const int e26 = 2130837555;
			
			// aapt resource value: 0x7f020034
			public const int e27 = 2130837556;
			
			// aapt resource value: 0x7f020035
			public const int e28 = 2130837557;
			
			// aapt resource value: 0x7f020036
			public const int e29 = 2130837558;
			
			// aapt resource value: 0x7f020037
			public const int e3 = 2130837559;
			
			// aapt resource value: 0x7f020038
			public const int e30 = 2130837560;
			
			// aapt resource value: 0x7f020039
			public const int e31 = 2130837561;
			
			// aapt resource value: 0x7f02003a
			public const int e32 = 2130837562;
			
			// aapt resource value: 0x7f02003b
			public const int e33 = 2130837563;
			
			// aapt resource value: 0x7f02003c
			public const int e34 = 2130837564;
			
			// aapt resource value: 0x7f02003d
			public const int e35 = 2130837565;
			
			// aapt resource value: 0x7f02003e
			public const int e4 = 2130837566;
			
			// aapt resource value: 0x7f02003f
			public const int e5 = 2130837567;
			
			// aapt resource value: 0x7f020040
			public const int e6 = 2130837568;
			
			// aapt resource value: 0x7f020041
			public const int e7 = 2130837569;
			
			// aapt resource value: 0x7f020042
			public const int e8 = 2130837570;
			
			// aapt resource value: 0x7f020043
			public const int e9 = 2130837571;
			
			// aapt resource value: 0x7f020044
			public const int edit = 2130837572;
			
			// aapt resource value: 0x7f020045
			public const int edit_text_style = 2130837573;
			
			// aapt resource value: 0x7f020046
			public const int emo = 2130837574;
			
			// aapt resource value: 0x7f020047
			public const int eye = 2130837575;
			
			// aapt resource value: 0x7f020048
			public const int home = 2130837576;
			
			// aapt resource value: 0x7f020049
			public const int ic_ab_up_compat = 2130837577;
			
			// aapt resource value: 0x7f02004a
			public const int ic_drawer = 2130837578;
			
			// aapt resource value: 0x7f02004b
			public const int Icon = 2130837579;
			
			// aapt resource value: 0x7f02004c
			public const int icontheodoi = 2130837580;
			
			// aapt resource value: 0x7f02004d
			public const int indicator = 2130837581;
			
			// aapt resource value: 0x7f02004e
			public const int info = 2130837582;
			
			// aapt resource value: 0x7f02004f
			public const int inform = 2130837583;
			
			// aapt resource value: 0x7f020050
			public const int inset_shape_check = 2130837584;
			
			// aapt resource value: 0x7f020051
			public const int listitem_selector = 2130837585;
			
			// aapt resource value: 0x7f020052
			public const int login_box = 2130837586;
			
			// aapt resource value: 0x7f020053
			public const int login_box_post = 2130837587;
			
			// aapt resource value: 0x7f020054
			public const int login_btn = 2130837588;
			
			// aapt resource value: 0x7f020055
			public const int login_textfield = 2130837589;
			
			// aapt resource value: 0x7f020056
			public const int logo = 2130837590;
			
			// aapt resource value: 0x7f020057
			public const int logo_large = 2130837591;
			
			// aapt resource value: 0x7f020058
			public const int logo_white = 2130837592;
			
			// aapt resource value: 0x7f020059
			public const int logout = 2130837593;
			
			// aapt resource value: 0x7f02005a
			public const int messeger = 2130837594;
			
			// aapt resource value: 0x7f02005b
			public const int new_indicator = 2130837595;
			
			// aapt resource value: 0x7f02005c
			public const int next = 2130837596;
			
			// aapt resource value: 0x7f02005d
			public const int nhomdich = 2130837597;
			
			// aapt resource value: 0x7f02005e
			public const int noactive = 2130837598;
			
			// aapt resource value: 0x7f02005f
			public const int placeholder = 2130837599;
			
			// aapt resource value: 0x7f020060
			public const int post = 2130837600;
			
			// aapt resource value: 0x7f020061
			public const int pre = 2130837601;
			
			// aapt resource value: 0x7f020062
			public const int progressbar = 2130837602;
			
			// aapt resource value: 0x7f020063
			public const int resize_bitmap_check = 2130837603;
			
			// aapt resource value: 0x7f020064
			public const int ribbon = 2130837604;
			
			// aapt resource value: 0x7f020065
			public const int ribbon_selected = 2130837605;
			
			// aapt resource value: 0x7f020066
			public const int search = 2130837606;
			
			// aapt resource value: 0x7f020067
			public const int setting = 2130837607;
			
			// aapt resource value: 0x7f020068
			public const int shadow = 2130837608;
			
			// aapt resource value: 0x7f020069
			public const int shape_border_radius = 2130837609;
			
			// aapt resource value: 0x7f02006a
			public const int shape_green_rect = 2130837610;
			
			// aapt resource value: 0x7f02006b
			public const int share = 2130837611;
			
			// aapt resource value: 0x7f02006c
			public const int skip_Ads = 2130837612;
			
			// aapt resource value: 0x7f02006d
			public const int splash = 2130837613;
			
			// aapt resource value: 0x7f02006e
			public const int splash_background = 2130837614;
			
			// aapt resource value: 0x7f02006f
			public const int tacgia = 2130837615;
			
			// aapt resource value: 0x7f020070
			public const int taitruyen = 2130837616;
			
			// aapt resource value: 0x7f020071
			public const int textview_selector = 2130837617;
			
			// aapt resource value: 0x7f020072
			public const int theodoitruyen = 2130837618;
			
			// aapt resource value: 0x7f020073
			public const int thongtintruyen = 2130837619;
			
			// aapt resource value: 0x7f020074
			public const int top = 2130837620;
			
			// aapt resource value: 0x7f020075
			public const int trangthai = 2130837621;
			
			// aapt resource value: 0x7f020076
			public const int type = 2130837622;
			
			// aapt resource value: 0x7f020077
			public const int unbookmark = 2130837623;
			
			// aapt resource value: 0x7f020078
			public const int uncheck = 2130837624;
			
			// aapt resource value: 0x7f020079
			public const int unfollow = 2130837625;
			
			// aapt resource value: 0x7f02007a
			public const int user = 2130837626;
			
			// aapt resource value: 0x7f02007b
			public const int avatar = 2130837627;
			
			// aapt resource value: 0x7f02007c
			public const int banner11 = 2130837628;
			
			// aapt resource value: 0x7f02007d
			public const int buttonselector = 2130837629;
			
			// aapt resource value: 0x7f02007e
			public const int guideline_modify_dns_step1_new = 2130837630;
			
			// aapt resource value: 0x7f02007f
			public const int guideline_modify_dns_step2_new = 2130837631;
			
			// aapt resource value: 0x7f020080
			public const int guideline_modify_dns_step4_new = 2130837632;
			
			// aapt resource value: 0x7f020081
			public const int guideline_modify_dns_step5_new = 2130837633;
			
			// aapt resource value: 0x7f020082
			public const int guideline_modify_dns_step6_new = 2130837634;
			
			// aapt resource value: 0x7f020083
			public const int ic_action_bookmark_light = 2130837635;
			
			// aapt resource value: 0x7f020084
			public const int icon_001 = 2130837636;
			
			// aapt resource value: 0x7f020085
			public const int icon_002 = 2130837637;
			
			// aapt resource value: 0x7f020086
			public const int icon_003 = 2130837638;
			
			// aapt resource value: 0x7f020087
			public const int icon_004 = 2130837639;
			
			// aapt resource value: 0x7f020088
			public const int icon_0041 = 2130837640;
			
			// aapt resource value: 0x7f020089
			public const int icon_0042 = 2130837641;
			
			// aapt resource value: 0x7f02008a
			public const int icon_0043 = 2130837642;
			
			// aapt resource value: 0x7f02008b
			public const int icon_0044 = 2130837643;
			
			// aapt resource value: 0x7f02008c
			public const int icon_0049 = 2130837644;
			
			// aapt resource value: 0x7f02008d
			public const int icon_005 = 2130837645;
			
			// aapt resource value: 0x7f02008e
			public const int icon_0050 = 2130837646;
			
			// aapt resource value: 0x7f02008f
			public const int icon_0051 = 2130837647;
			
			// aapt resource value: 0x7f020090
			public const int icon_0052 = 2130837648;
			
			// aapt resource value: 0x7f020091
			public const int icon_0053 = 2130837649;
			
			// aapt resource value: 0x7f020092
			public const int icon_0054 = 2130837650;
			
			// aapt resource value: 0x7f020093
			public const int icon_0055 = 2130837651;
			
			// aapt resource value: 0x7f020094
			public const int icon_0056 = 2130837652;
			
			// aapt resource value: 0x7f020095
			public const int icon_0057 = 2130837653;
			
			// aapt resource value: 0x7f020096
			public const int icon_0058 = 2130837654;
			
			// aapt resource value: 0x7f020097
			public const int icon_0059 = 2130837655;
			
			// aapt resource value: 0x7f020098
			public const int icon_006 = 2130837656;
			
			// aapt resource value: 0x7f020099
			public const int icon_0060 = 2130837657;
			
			// aapt resource value: 0x7f02009a
			public const int icon_0061 = 2130837658;
			
			// aapt resource value: 0x7f02009b
			public const int icon_0062 = 2130837659;
			
			// aapt resource value: 0x7f02009c
			public const int icon_0063 = 2130837660;
			
			// aapt resource value: 0x7f02009d
			public const int icon_0064 = 2130837661;
			
			// aapt resource value: 0x7f02009e
			public const int icon_0065 = 2130837662;
			
			// aapt resource value: 0x7f02009f
			public const int icon_007 = 2130837663;
			
			// aapt resource value: 0x7f0200a0
			public const int icon_0071 = 2130837664;
			
			// aapt resource value: 0x7f0200a1
			public const int icon_0072 = 2130837665;
			
			// aapt resource value: 0x7f0200a2
			public const int icon_0073 = 2130837666;
			
			// aapt resource value: 0x7f0200a3
			public const int icon_0074 = 2130837667;
			
			// aapt resource value: 0x7f0200a4
			public const int icon_0075 = 2130837668;
			
			// aapt resource value: 0x7f0200a5
			public const int icon_0076 = 2130837669;
			
			// aapt resource value: 0x7f0200a6
			public const int icon_008 = 2130837670;
			
			// aapt resource value: 0x7f0200a7
			public const int ingo = 2130837671;
			
			// aapt resource value: 0x7f0200a8
			public const int NoImages = 2130837672;
			
			// aapt resource value: 0x7f0200a9
			public const int normal_button = 2130837673;
			
			// aapt resource value: 0x7f0200aa
			public const int story_follow_btn_background = 2130837674;
			
			// aapt resource value: 0x7f0200ab
			public const int storydetailrow = 2130837675;
			
			// aapt resource value: 0x7f0200ac
			public const int takephoto_custom = 2130837676;
			
			static Drawable() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public class Id {
			
			// aapt resource value: 0x7f050038
			public const int GrdViewHome = 2131034168;
			
			// aapt resource value: 0x7f050051
			public const int ListViewItemLayout = 2131034193;
			
			// aapt resource value: 0x7f050094
			public const int action_delete = 2131034260;
			
			// aapt resource value: 0x7f050095
			public const int action_edit = 2131034261;
			
			// aapt resource value: 0x7f050090
			public const int action_none = 2131034256;
			
			// aapt resource value: 0x7f05008e
			public const int action_notify = 2131034254;
			
			// aapt resource value: 0x7f05008f
			public const int action_postComment = 2131034255;
			
			// aapt resource value: 0x7f050096
			public const int action_search = 2131034262;
			
			// aapt resource value: 0x7f050091
			public const int action_selected = 2131034257;
			
			// aapt resource value: 0x7f050092
			public const int action_selectedAll = 2131034258;
			
			// aapt resource value: 0x7f05008d
			public const int action_setting = 2131034253;
			
			// aapt resource value: 0x7f050097
			public const int action_share = 2131034263;
			
			// aapt resource value: 0x7f050093
			public const int action_unselected = 2131034259;
			
			// aapt resource value: 0x7f05004b
			public const int avatarLogin = 2131034187;
			
			// aapt resource value: 0x7f050016
			public const int bottomBar_ChapterDetail = 2131034134;
			
			// aapt resource value: 0x7f05002b
			public const int btnAnswer_Comment = 2131034155;
			
			// aapt resource value: 0x7f05000a
			public const int btnBack_ChapterDetail = 2131034122;
			
			// aapt resource value: 0x7f050048
			public const int btnCancelLogin = 2131034184;
			
			// aapt resource value: 0x7f050071
			public const int btnClearCached_Setting = 2131034225;
			
			// aapt resource value: 0x7f050072
			public const int btnClearOfflineStory_Setting = 2131034226;
			
			// aapt resource value: 0x7f050014
			public const int btnCloseBanner_ChapterDetail = 2131034132;
			
			// aapt resource value: 0x7f050022
			public const int btnClose_ZoomIn = 2131034146;
			
			// aapt resource value: 0x7f050018
			public const int btnComment_ChapterDetail = 2131034136;
			
			// aapt resource value: 0x7f050084
			public const int btnDownloadEachChapter_StoryDetail = 2131034244;
			
			// aapt resource value: 0x7f05006d
			public const int btnEmo_PostComment = 2131034221;
			
			// aapt resource value: 0x7f050049
			public const int btnForgetPass = 2131034185;
			
			// aapt resource value: 0x7f050069
			public const int btnImage_PopupWindow = 2131034217;
			
			// aapt resource value: 0x7f050019
			public const int btnMark_ChapterDetail = 2131034137;
			
			// aapt resource value: 0x7f05001a
			public const int btnNext_ChapterDetail = 2131034138;
			
			// aapt resource value: 0x7f050035
			public const int btnOpenLastChapter = 2131034165;
			
			// aapt resource value: 0x7f05006e
			public const int btnPost_PostComment = 2131034222;
			
			// aapt resource value: 0x7f050017
			public const int btnPrev_ChapterDetail = 2131034135;
			
			// aapt resource value: 0x7f050081
			public const int btnReading_StoryDetail = 2131034241;
			
			// aapt resource value: 0x7f05004a
			public const int btnRegister = 2131034186;
			
			// aapt resource value: 0x7f05001e
			public const int btnReload_ChapterDetail = 2131034142;
			
			// aapt resource value: 0x7f05000c
			public const int btnSetting_ChapterDetail = 2131034124;
			
			// aapt resource value: 0x7f050074
			public const int btnSkipAds_SkipAds = 2131034228;
			
			// aapt resource value: 0x7f05007e
			public const int btnTheoDoiTruyen_StoryDetail = 2131034238;
			
			// aapt resource value: 0x7f05007d
			public const int btnThongTinTruyen_StoryDetail = 2131034237;
			
			// aapt resource value: 0x7f050043
			public const int btnViewCheck = 2131034179;
			
			// aapt resource value: 0x7f050046
			public const int btnViewCheck_StayinStatus = 2131034182;
			
			// aapt resource value: 0x7f050057
			public const int btn_NoData = 2131034199;
			
			// aapt resource value: 0x7f050058
			public const int btn_NoData_Update = 2131034200;
			
			// aapt resource value: 0x7f050012
			public const int checkBoxTheme_ChapterDetail = 2131034130;
			
			// aapt resource value: 0x7f050011
			public const int checkBox_ChapterDetail = 2131034129;
			
			// aapt resource value: 0x7f050063
			public const int checkBox_OfflineChapter = 2131034211;
			
			// aapt resource value: 0x7f050068
			public const int checkBox_OfflineStory = 2131034216;
			
			// aapt resource value: 0x7f050070
			public const int content_frame = 2131034224;
			
			// aapt resource value: 0x7f05003d
			public const int dialogLayout = 2131034173;
			
			// aapt resource value: 0x7f05000f
			public const int directionHoz_ChapterDetail = 2131034127;
			
			// aapt resource value: 0x7f05000e
			public const int directionVer_ChapterDetail = 2131034126;
			
			// aapt resource value: 0x7f05004e
			public const int frameLayout1 = 2131034190;
			
			// aapt resource value: 0x7f050003
			public const int fullscreen = 2131034115;
			
			// aapt resource value: 0x7f050007
			public const int gallery_ChapterDetail = 2131034119;
			
			// aapt resource value: 0x7f050037
			public const int home_frame = 2131034167;
			
			// aapt resource value: 0x7f050036
			public const int imgBookmark_HomeItem = 2131034166;
			
			// aapt resource value: 0x7f05006f
			public const int imgEmo_PostComment = 2131034223;
			
			// aapt resource value: 0x7f050077
			public const int imgStoryImage_StoryDetail = 2131034231;
			
			// aapt resource value: 0x7f05007f
			public const int imgTheoDoiTruyen_StoryDetail = 2131034239;
			
			// aapt resource value: 0x7f050026
			public const int imgViewAvatar_Comment = 2131034150;
			
			// aapt resource value: 0x7f05001d
			public const int imgViewChapterDetail = 2131034141;
			
			// aapt resource value: 0x7f050021
			public const int imgViewChapterDetail_ZoomIn = 2131034145;
			
			// aapt resource value: 0x7f050042
			public const int imgViewCheck = 2131034178;
			
			// aapt resource value: 0x7f050045
			public const int imgViewCheck_StayinStatus = 2131034181;
			
			// aapt resource value: 0x7f050033
			public const int imgViewHomeItem = 2131034163;
			
			// aapt resource value: 0x7f050052
			public const int imgViewMenu = 2131034194;
			
			// aapt resource value: 0x7f050032
			public const int imgViewStory_Guideline = 2131034162;
			
			// aapt resource value: 0x7f050065
			public const int imgViewStory_OfflineStory = 2131034213;
			
			// aapt resource value: 0x7f050054
			public const int imgView_HeaderMenu = 2131034196;
			
			// aapt resource value: 0x7f050085
			public const int img_DownloadOneChapter = 2131034245;
			
			// aapt resource value: 0x7f050098
			public const int item1 = 2131034264;
			
			// aapt resource value: 0x7f05008a
			public const int layoutListItemGroup_Support = 2131034250;
			
			// aapt resource value: 0x7f050025
			public const int layoutListItem_Comment = 2131034149;
			
			// aapt resource value: 0x7f05005b
			public const int layoutListItem_Notify = 2131034203;
			
			// aapt resource value: 0x7f050088
			public const int layoutListItem_Support = 2131034248;
			
			// aapt resource value: 0x7f050041
			public const int layoutRememberStatusLogin = 2131034177;
			
			// aapt resource value: 0x7f050001
			public const int left = 2131034113;
			
			// aapt resource value: 0x7f05003a
			public const int linearLayout1 = 2131034170;
			
			// aapt resource value: 0x7f05006c
			public const int linearLayoutForAboveDesign_PostComment = 2131034220;
			
			// aapt resource value: 0x7f050023
			public const int linearLayout_Comment = 2131034147;
			
			// aapt resource value: 0x7f050056
			public const int linearLayout_NoData = 2131034198;
			
			// aapt resource value: 0x7f050059
			public const int linearLayout_Notify = 2131034201;
			
			// aapt resource value: 0x7f05006a
			public const int linearLayout_PostComment = 2131034218;
			
			// aapt resource value: 0x7f050008
			public const int listViewChapterDetail = 2131034120;
			
			// aapt resource value: 0x7f05001c
			public const int listViewItemLayout_ChapterDetail = 2131034140;
			
			// aapt resource value: 0x7f050050
			public const int listViewMenu = 2131034192;
			
			// aapt resource value: 0x7f050082
			public const int listViewStoryDetail = 2131034242;
			
			// aapt resource value: 0x7f050024
			public const int listView_Comment = 2131034148;
			
			// aapt resource value: 0x7f05002e
			public const int listView_Guideline = 2131034158;
			
			// aapt resource value: 0x7f05005a
			public const int listView_Notify = 2131034202;
			
			// aapt resource value: 0x7f050060
			public const int listView_OfflineChapter = 2131034208;
			
			// aapt resource value: 0x7f050064
			public const int listView_OfflineStory = 2131034212;
			
			// aapt resource value: 0x7f050087
			public const int listView_Support = 2131034247;
			
			// aapt resource value: 0x7f050015
			public const int llBanner_ChapterDetail = 2131034133;
			
			// aapt resource value: 0x7f050075
			public const int llMain_SkipAds = 2131034229;
			
			// aapt resource value: 0x7f050044
			public const int llStayinStatusLogin = 2131034180;
			
			// aapt resource value: 0x7f050006
			public const int ll_ChapterDetail = 2131034118;
			
			// aapt resource value: 0x7f050020
			public const int ll_ZoomIn = 2131034144;
			
			// aapt resource value: 0x7f050047
			public const int logIn = 2131034183;
			
			// aapt resource value: 0x7f05004c
			public const int loginProgress = 2131034188;
			
			// aapt resource value: 0x7f05003e
			public const int logo = 2131034174;
			
			// aapt resource value: 0x7f050004
			public const int margin = 2131034116;
			
			// aapt resource value: 0x7f05004f
			public const int menu_frame = 2131034191;
			
			// aapt resource value: 0x7f050040
			public const int password = 2131034176;
			
			// aapt resource value: 0x7f050086
			public const int progressBarDownload_StoryDetail = 2131034246;
			
			// aapt resource value: 0x7f05001f
			public const int progressCircle_ChapterDetail = 2131034143;
			
			// aapt resource value: 0x7f05004d
			public const int refresher = 2131034189;
			
			// aapt resource value: 0x7f05001b
			public const int relativeLayout_ChapterDetail = 2131034139;
			
			// aapt resource value: 0x7f050002
			public const int right = 2131034114;
			
			// aapt resource value: 0x7f050013
			public const int rlBanner_ChapterDetail = 2131034131;
			
			// aapt resource value: 0x7f050005
			public const int rl_ChapterDetail = 2131034117;
			
			// aapt resource value: 0x7f050010
			public const int seekBar_ChapterDetail = 2131034128;
			
			// aapt resource value: 0x7f050000
			public const int selected_view = 2131034112;
			
			// aapt resource value: 0x7f05000d
			public const int settingMore_ChapterDetail = 2131034125;
			
			// aapt resource value: 0x7f050076
			public const int slidingmenumain = 2131034230;
			
			// aapt resource value: 0x7f050073
			public const int sw3GVNPT_Setting = 2131034227;
			
			// aapt resource value: 0x7f05003c
			public const int text1 = 2131034172;
			
			// aapt resource value: 0x7f050009
			public const int topBar_ChapterDetail = 2131034121;
			
			// aapt resource value: 0x7f050039
			public const int txtDescriptionStory_FixVNPTNetwork = 2131034169;
			
			// aapt resource value: 0x7f05002d
			public const int txtDescriptionStory_StoryDialog = 2131034157;
			
			// aapt resource value: 0x7f05006b
			public const int txtEdit_PostComment = 2131034219;
			
			// aapt resource value: 0x7f05007c
			public const int txtLuotView = 2131034236;
			
			// aapt resource value: 0x7f050078
			public const int txtNhomDich = 2131034232;
			
			// aapt resource value: 0x7f05003b
			public const int txtNumberOfFollowing = 2131034171;
			
			// aapt resource value: 0x7f05002f
			public const int txtOverView_Guidline = 2131034159;
			
			// aapt resource value: 0x7f05007a
			public const int txtTheLoai = 2131034234;
			
			// aapt resource value: 0x7f05007b
			public const int txtTheoDoiTruyen = 2131034235;
			
			// aapt resource value: 0x7f050080
			public const int txtTheoDoiTruyen_StoryDetail = 2131034240;
			
			// aapt resource value: 0x7f05008c
			public const int txtTitleActionBar = 2131034252;
			
			// aapt resource value: 0x7f050079
			public const int txtTrangThai = 2131034233;
			
			// aapt resource value: 0x7f050034
			public const int txtView = 2131034164;
			
			// aapt resource value: 0x7f050061
			public const int txtViewChapterName_OfflineChapter = 2131034209;
			
			// aapt resource value: 0x7f05002a
			public const int txtViewContent_Comment = 2131034154;
			
			// aapt resource value: 0x7f050031
			public const int txtViewContent_Guideline = 2131034161;
			
			// aapt resource value: 0x7f05005e
			public const int txtViewContent_Notify = 2131034206;
			
			// aapt resource value: 0x7f050089
			public const int txtViewContent_Support = 2131034249;
			
			// aapt resource value: 0x7f05005f
			public const int txtViewDateNotify_Notify = 2131034207;
			
			// aapt resource value: 0x7f05002c
			public const int txtViewDatePost_Comment = 2131034156;
			
			// aapt resource value: 0x7f050055
			public const int txtViewHeader_Menu = 2131034197;
			
			// aapt resource value: 0x7f05008b
			public const int txtViewHeader_Support = 2131034251;
			
			// aapt resource value: 0x7f050030
			public const int txtViewHeading_Guideline = 2131034160;
			
			// aapt resource value: 0x7f05005d
			public const int txtViewHeading_Notify = 2131034205;
			
			// aapt resource value: 0x7f050053
			public const int txtViewMenu = 2131034195;
			
			// aapt resource value: 0x7f050083
			public const int txtViewNameStory_StoryDetail = 2131034243;
			
			// aapt resource value: 0x7f050067
			public const int txtViewNumberOfChapters_OfflineStory = 2131034215;
			
			// aapt resource value: 0x7f050062
			public const int txtViewNumberOfPages_OfflineChapter = 2131034210;
			
			// aapt resource value: 0x7f050066
			public const int txtViewStoryName_OfflineStory = 2131034214;
			
			// aapt resource value: 0x7f050029
			public const int txtViewUserLevel_Comment = 2131034153;
			
			// aapt resource value: 0x7f050028
			public const int txtViewUserName_Comment = 2131034152;
			
			// aapt resource value: 0x7f05005c
			public const int txtViewUserName_Notify = 2131034204;
			
			// aapt resource value: 0x7f050027
			public const int txtViewUserType_Comment = 2131034151;
			
			// aapt resource value: 0x7f05000b
			public const int txtView_ChapterDetail = 2131034123;
			
			// aapt resource value: 0x7f05003f
			public const int userName = 2131034175;
			
			// aapt resource value: 0x7f050099
			public const int actionbar_title = 2131034265;
			
			// aapt resource value: 0x7f05009a
			public const int bannerForSkipAds = 2131034266;
			
			// aapt resource value: 0x7f05009b
			public const int btn_content_empty = 2131034267;
			
			// aapt resource value: 0x7f05009c
			public const int btnAnswerComment = 2131034268;
			
			// aapt resource value: 0x7f05009d
			public const int btnBack = 2131034269;
			
			// aapt resource value: 0x7f05009e
			public const int btnBoocMem = 2131034270;
			
			// aapt resource value: 0x7f05009f
			public const int btnBookmark = 2131034271;
			
			// aapt resource value: 0x7f0500a0
			public const int btnCloseBanner = 2131034272;
			
			// aapt resource value: 0x7f0500a1
			public const int btnDownloadAgain = 2131034273;
			
			// aapt resource value: 0x7f0500a2
			public const int btnGetUsername = 2131034274;
			
			// aapt resource value: 0x7f0500a3
			public const int btnNewChapStory = 2131034275;
			
			// aapt resource value: 0x7f0500a4
			public const int btnSaveBookmarkIcon = 2131034276;
			
			// aapt resource value: 0x7f0500a5
			public const int btnSettingAppearance = 2131034277;
			
			// aapt resource value: 0x7f0500a6
			public const int btnShowComment = 2131034278;
			
			// aapt resource value: 0x7f0500a7
			public const int btnStoryDetail_Follow = 2131034279;
			
			// aapt resource value: 0x7f0500a8
			public const int button1 = 2131034280;
			
			// aapt resource value: 0x7f0500a9
			public const int cbAnimation = 2131034281;
			
			// aapt resource value: 0x7f0500aa
			public const int cbNeedChangeTheme = 2131034282;
			
			// aapt resource value: 0x7f0500ab
			public const int chapter_detail_gallery = 2131034283;
			
			// aapt resource value: 0x7f0500ac
			public const int chapter_detail_listview = 2131034284;
			
			// aapt resource value: 0x7f0500ad
			public const int chapter_image_picture = 2131034285;
			
			// aapt resource value: 0x7f0500ae
			public const int childName = 2131034286;
			
			// aapt resource value: 0x7f0500af
			public const int contentChapter = 2131034287;
			
			// aapt resource value: 0x7f0500b0
			public const int DownloadEachChapter = 2131034288;
			
			// aapt resource value: 0x7f0500b1
			public const int expandlableList = 2131034289;
			
			// aapt resource value: 0x7f0500b2
			public const int GridView = 2131034290;
			
			// aapt resource value: 0x7f0500b3
			public const int hictan_btn_close_dialog = 2131034291;
			
			// aapt resource value: 0x7f0500b4
			public const int hictan_footer_chapter_detail = 2131034292;
			
			// aapt resource value: 0x7f0500b5
			public const int hictan_header_chapter_detail = 2131034293;
			
			// aapt resource value: 0x7f0500b6
			public const int IconTaiVe = 2131034294;
			
			// aapt resource value: 0x7f0500b7
			public const int image_content = 2131034295;
			
			// aapt resource value: 0x7f0500b8
			public const int imageGroup = 2131034296;
			
			// aapt resource value: 0x7f0500b9
			public const int img_chapter_detail = 2131034297;
			
			// aapt resource value: 0x7f0500ba
			public const int ImgIcon = 2131034298;
			
			// aapt resource value: 0x7f0500bb
			public const int imgUserAvatar = 2131034299;
			
			// aapt resource value: 0x7f0500bc
			public const int imgViewStory = 2131034300;
			
			// aapt resource value: 0x7f0500bd
			public const int layoutBottomDetail = 2131034301;
			
			// aapt resource value: 0x7f0500be
			public const int lblStoryDetail_Follow = 2131034302;
			
			// aapt resource value: 0x7f0500bf
			public const int linearlayout_main = 2131034303;
			
			// aapt resource value: 0x7f0500c0
			public const int ListHeader = 2131034304;
			
			// aapt resource value: 0x7f0500c1
			public const int listview = 2131034305;
			
			// aapt resource value: 0x7f0500c2
			public const int llContentComment = 2131034306;
			
			// aapt resource value: 0x7f0500c3
			public const int lst_content_page = 2131034307;
			
			// aapt resource value: 0x7f0500c4
			public const int lvExp = 2131034308;
			
			// aapt resource value: 0x7f0500c5
			public const int lvwComment = 2131034309;
			
			// aapt resource value: 0x7f0500c6
			public const int menu_settings = 2131034310;
			
			// aapt resource value: 0x7f0500c7
			public const int miBoockart = 2131034311;
			
			// aapt resource value: 0x7f0500c8
			public const int miBoockmark = 2131034312;
			
			// aapt resource value: 0x7f0500c9
			public const int miRefresh = 2131034313;
			
			// aapt resource value: 0x7f0500ca
			public const int NameStory = 2131034314;
			
			// aapt resource value: 0x7f0500cb
			public const int ProgressBarDownload = 2131034315;
			
			// aapt resource value: 0x7f0500cc
			public const int rbFollow = 2131034316;
			
			// aapt resource value: 0x7f0500cd
			public const int rbSimple = 2131034317;
			
			// aapt resource value: 0x7f0500ce
			public const int relativeLayout1 = 2131034318;
			
			// aapt resource value: 0x7f0500cf
			public const int rlSettingAppearance = 2131034319;
			
			// aapt resource value: 0x7f0500d0
			public const int seekBarBrightness = 2131034320;
			
			// aapt resource value: 0x7f0500d1
			public const int skipAds = 2131034321;
			
			// aapt resource value: 0x7f0500d2
			public const int textview_content = 2131034322;
			
			// aapt resource value: 0x7f0500d3
			public const int textview_heading = 2131034323;
			
			// aapt resource value: 0x7f0500d4
			public const int textview_overview = 2131034324;
			
			// aapt resource value: 0x7f0500d5
			public const int TitleDetail = 2131034325;
			
			// aapt resource value: 0x7f0500d6
			public const int tvChucNang = 2131034326;
			
			// aapt resource value: 0x7f0500d7
			public const int tvNameItemChild = 2131034327;
			
			// aapt resource value: 0x7f0500d8
			public const int tvNameItemParent = 2131034328;
			
			// aapt resource value: 0x7f0500d9
			public const int tvwHeaderBack = 2131034329;
			
			// aapt resource value: 0x7f0500da
			public const int txtContentComment = 2131034330;
			
			// aapt resource value: 0x7f0500db
			public const int txtDatePostComment = 2131034331;
			
			// aapt resource value: 0x7f0500dc
			public const int txtStoryName = 2131034332;
			
			// aapt resource value: 0x7f0500dd
			public const int txtTopTitle = 2131034333;
			
			// aapt resource value: 0x7f0500de
			public const int txtUserLevelComment = 2131034334;
			
			// aapt resource value: 0x7f0500df
			public const int txtUserNameComment = 2131034335;
			
			// aapt resource value: 0x7f0500e0
			public const int txtUserTypeComment = 2131034336;
			
			static Id() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public class Integer {
			
			// aapt resource value: 0x7f090000
			public const int num_cols = 2131296256;
			
			static Integer() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Integer() {
			}
		}
		
		public class Layout {
			
			// aapt resource value: 0x7f030000
			public const int ChapterDetailLayout = 2130903040;
			
			// aapt resource value: 0x7f030001
			public const int ChapterDetailListViewItem = 2130903041;
			
			// aapt resource value: 0x7f030002
			public const int ChapterDetailZoomIn = 2130903042;
			
			// aapt resource value: 0x7f030003
			public const int CommentLayout = 2130903043;
			
			// aapt resource value: 0x7f030004
			public const int CommentListViewItem = 2130903044;
			
			// aapt resource value: 0x7f030005
			public const int DescriptionStoryDialog = 2130903045;
			
			// aapt resource value: 0x7f030006
			public const int GuidelineModifyDnsWifiLayout = 2130903046;
			
			// aapt resource value: 0x7f030007
			public const int GuidelineModifyDnsWifiListViewItem = 2130903047;
			
			// aapt resource value: 0x7f030008
			public const int HomeGridViewItem = 2130903048;
			
			// aapt resource value: 0x7f030009
			public const int HomeLayout = 2130903049;
			
			// aapt resource value: 0x7f03000a
			public const int InformFixVNPTNetwokDialog = 2130903050;
			
			// aapt resource value: 0x7f03000b
			public const int ItemTab = 2130903051;
			
			// aapt resource value: 0x7f03000c
			public const int LoginLayout = 2130903052;
			
			// aapt resource value: 0x7f03000d
			public const int Main = 2130903053;
			
			// aapt resource value: 0x7f03000e
			public const int menu_frame = 2130903054;
			
			// aapt resource value: 0x7f03000f
			public const int MenuLayout = 2130903055;
			
			// aapt resource value: 0x7f030010
			public const int MenuListViewItem = 2130903056;
			
			// aapt resource value: 0x7f030011
			public const int MenuListViewItemGroup = 2130903057;
			
			// aapt resource value: 0x7f030012
			public const int NoDataLayout = 2130903058;
			
			// aapt resource value: 0x7f030013
			public const int NotifyLayout = 2130903059;
			
			// aapt resource value: 0x7f030014
			public const int NotifyListViewItem = 2130903060;
			
			// aapt resource value: 0x7f030015
			public const int OfflineChapterLayout = 2130903061;
			
			// aapt resource value: 0x7f030016
			public const int OfflineChapterListViewItem = 2130903062;
			
			// aapt resource value: 0x7f030017
			public const int OfflineStoryLayout = 2130903063;
			
			// aapt resource value: 0x7f030018
			public const int OfflineStoryListViewItem = 2130903064;
			
			// aapt resource value: 0x7f030019
			public const int PopUpLayout = 2130903065;
			
			// aapt resource value: 0x7f03001a
			public const int PostCommentLayout = 2130903066;
			
			// aapt resource value: 0x7f03001b
			public const int responsive_content_frame = 2130903067;
			
			// aapt resource value: 0x7f03001c
			public const int SettingLayout = 2130903068;
			
			// aapt resource value: 0x7f03001d
			public const int SkipAdsLayout = 2130903069;
			
			// aapt resource value: 0x7f03001e
			public const int slidingmenumain = 2130903070;
			
			// aapt resource value: 0x7f03001f
			public const int StoryDetailLayout = 2130903071;
			
			// aapt resource value: 0x7f030020
			public const int StoryDetailListViewItem = 2130903072;
			
			// aapt resource value: 0x7f030021
			public const int SupportLayout = 2130903073;
			
			// aapt resource value: 0x7f030022
			public const int SupportListViewItem = 2130903074;
			
			// aapt resource value: 0x7f030023
			public const int SupportListViewItemGroup = 2130903075;
			
			// aapt resource value: 0x7f030024
			public const int TitleActionBar = 2130903076;
			
			// aapt resource value: 0x7f030025
			public const int ActionBar_Layout = 2130903077;
			
			// aapt resource value: 0x7f030026
			public const int ActionBarCustomView = 2130903078;
			
			// aapt resource value: 0x7f030027
			public const int ActivityLayout = 2130903079;
			
			// aapt resource value: 0x7f030028
			public const int BackHeaderWhiteFontTextViewHeader = 2130903080;
			
			// aapt resource value: 0x7f030029
			public const int chapter_picture_detail = 2130903081;
			
			// aapt resource value: 0x7f03002a
			public const int chapter_picture_detail_2 = 2130903082;
			
			// aapt resource value: 0x7f03002b
			public const int ChapterDetail = 2130903083;
			
			// aapt resource value: 0x7f03002c
			public const int CommentDetailActivity = 2130903084;
			
			// aapt resource value: 0x7f03002d
			public const int CommentDetailRowItem = 2130903085;
			
			// aapt resource value: 0x7f03002e
			public const int GuidelineModifyDnsWifiItem = 2130903086;
			
			// aapt resource value: 0x7f03002f
			public const int HomeFragment = 2130903087;
			
			// aapt resource value: 0x7f030030
			public const int HomePageNotScroll_Layout = 2130903088;
			
			// aapt resource value: 0x7f030031
			public const int layout_actionbar_selecttion = 2130903089;
			
			// aapt resource value: 0x7f030032
			public const int layout_expand_child_item = 2130903090;
			
			// aapt resource value: 0x7f030033
			public const int layout_expand_parent_item = 2130903091;
			
			// aapt resource value: 0x7f030034
			public const int layout_support = 2130903092;
			
			// aapt resource value: 0x7f030035
			public const int ListViewEmpty = 2130903093;
			
			// aapt resource value: 0x7f030036
			public const int Menu_RightSidebar_Alternate_Layout = 2130903094;
			
			// aapt resource value: 0x7f030037
			public const int MenuHeaderLayout = 2130903095;
			
			// aapt resource value: 0x7f030038
			public const int MenuItemLayout = 2130903096;
			
			// aapt resource value: 0x7f030039
			public const int PopupWindow = 2130903097;
			
			// aapt resource value: 0x7f03003a
			public const int RowNoItemNotification = 2130903098;
			
			// aapt resource value: 0x7f03003b
			public const int RowStoryLargeItem = 2130903099;
			
			// aapt resource value: 0x7f03003c
			public const int skip_ads_layout = 2130903100;
			
			// aapt resource value: 0x7f03003d
			public const int SlidingMenu = 2130903101;
			
			// aapt resource value: 0x7f03003e
			public const int SlidingMenuLayout = 2130903102;
			
			// aapt resource value: 0x7f03003f
			public const int StoryDetailRow = 2130903103;
			
			static Layout() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public class Menu {
			
			// aapt resource value: 0x7f0b0000
			public const int main = 2131427328;
			
			// aapt resource value: 0x7f0b0001
			public const int menu_notify = 2131427329;
			
			// aapt resource value: 0x7f0b0002
			public const int menu_offline = 2131427330;
			
			// aapt resource value: 0x7f0b0003
			public const int menu_search = 2131427331;
			
			// aapt resource value: 0x7f0b0004
			public const int menu_share = 2131427332;
			
			// aapt resource value: 0x7f0b0005
			public const int popup_menu = 2131427333;
			
			// aapt resource value: 0x7f0b0006
			public const int main_menu_option = 2131427334;
			
			// aapt resource value: 0x7f0b0007
			public const int MenuInfo = 2131427335;
			
			// aapt resource value: 0x7f0b0008
			public const int poststory_menu = 2131427336;
			
			// aapt resource value: 0x7f0b0009
			public const int settings = 2131427337;
			
			static Menu() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Menu() {
			}
		}
		
		public class String {
			
			// aapt resource value: 0x7f060004
			public const int app_name = 2131099652;
			
			// aapt resource value: 0x7f060019
			public const int binh_luan = 2131099673;
			
			// aapt resource value: 0x7f060017
			public const int cap_nhat = 2131099671;
			
			// aapt resource value: 0x7f060012
			public const int da_theo_doi_truyen = 2131099666;
			
			// aapt resource value: 0x7f06000a
			public const int dang_ky = 2131099658;
			
			// aapt resource value: 0x7f06001c
			public const int emo = 2131099676;
			
			// aapt resource value: 0x7f060001
			public const int empty_string = 2131099649;
			
			// aapt resource value: 0x7f060014
			public const int gioi_thieu_truyen = 2131099668;
			
			// aapt resource value: 0x7f060002
			public const int weldelia = 2131099650;
			
			// aapt resource value: 0x7f060000
			public const int library_name = 2131099648;
			
			// aapt resource value: 0x7f060010
			public const int luot_view = 2131099664;
			
			// aapt resource value: 0x7f060013
			public const int make_bo_theo_doi_truyen = 2131099667;
			
			// aapt resource value: 0x7f060011
			public const int make_theo_doi_truyen = 2131099665;
			
			// aapt resource value: 0x7f06001f
			public const int modify_dns_wifi_vnpt = 2131099679;
			
			// aapt resource value: 0x7f06000c
			public const int nhom_dich = 2131099660;
			
			// aapt resource value: 0x7f060003
			public const int open_last_chapter = 2131099651;
			
			// aapt resource value: 0x7f06001d
			public const int post = 2131099677;
			
			// aapt resource value: 0x7f060009
			public const int quen_mat_khau = 2131099657;
			
			// aapt resource value: 0x7f06001b
			public const int support_skipads = 2131099675;
			
			// aapt resource value: 0x7f06000b
			public const int tac_gia = 2131099659;
			
			// aapt resource value: 0x7f060016
			public const int tai_ve_all = 2131099670;
			
			// aapt resource value: 0x7f060018
			public const int tai_ve_tung_chuong = 2131099672;
			
			// aapt resource value: 0x7f06000e
			public const int the_loai = 2131099662;
			
			// aapt resource value: 0x7f06000f
			public const int theo_doi = 2131099663;
			
			// aapt resource value: 0x7f060015
			public const int theo_doi_truyen = 2131099669;
			
			// aapt resource value: 0x7f060006
			public const int title_bar_slide = 2131099654;
			
			// aapt resource value: 0x7f06001a
			public const int tra_loi = 2131099674;
			
			// aapt resource value: 0x7f06000d
			public const int trang_thai = 2131099661;
			
			// aapt resource value: 0x7f060008
			public const int truyen_dang_theo_doi = 2131099656;
			
			// aapt resource value: 0x7f060007
			public const int truyen_moi_cap_nhat = 2131099655;
			
			// aapt resource value: 0x7f06001e
			public const int viet_binh_luan = 2131099678;
			
			// aapt resource value: 0x7f060005
			public const int xoa_underline = 2131099653;
			
			// aapt resource value: 0x7f060020
			public const int ApplicationName = 2131099680;
			
			// aapt resource value: 0x7f060021
			public const int guideline_modify_dns_overview = 2131099681;
			
			static String() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
		
		public class Style {
			
			// aapt resource value: 0x7f0a0002
			public const int WeldeLia_ActionBar = 2131361794;
			
			// aapt resource value: 0x7f0a0003
			public const int WeldeLia_ActionBar_ActionBarTabBar = 2131361795;
			
			// aapt resource value: 0x7f0a0009
			public const int WeldeLia_ActionBar_ActionButtonStyle = 2131361801;
			
			// aapt resource value: 0x7f0a0006
			public const int WeldeLia_ActionBar_StoryDetail = 2131361798;
			
			// aapt resource value: 0x7f0a0007
			public const int WeldeLia_ActionBar_StoryDetail_MenuTextStyle = 2131361799;
			
			// aapt resource value: 0x7f0a0001
			public const int WeldeLia_MainTheme = 2131361793;
			
			// aapt resource value: 0x7f0a0005
			public const int WeldeLia_Theme = 2131361797;
			
			// aapt resource value: 0x7f0a0004
			public const int WeldeLia_Theme_ActionBar_TitleTextStyle = 2131361796;
			
			// aapt resource value: 0x7f0a0000
			public const int WeldeLia_Theme_Splash = 2131361792;
			
			// aapt resource value: 0x7f0a0008
			public const int Theme_MyDialog = 2131361800;
			
			static Style() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
		
		public class Styleable {
			
			public static int[] MyGallery = new int[] {
					16842828};
			
			// aapt resource value: 0
			public const int MyGallery_android_galleryItemBackground = 0;
			
			// aapt resource value: { 0x7f010000,0x7f010001,0x7f010002,0x7f010003,0x7f010004,0x7f010005,0x7f010006,0x7f010007,0x7f010008,0x7f010009,0x7f01000a,0x7f01000b,0x7f01000c,0x7f01000d }
			public static int[] SlidingMenu = new int[] {
					2130771968,
					2130771969,
					2130771970,
					2130771971,
					2130771972,
					2130771973,
					2130771974,
					2130771975,
					2130771976,
					2130771977,
					2130771978,
					2130771979,
					2130771980,
					2130771981};
			
			// aapt resource value: 3
			public const int SlidingMenu_behindOffset = 3;
			
			// aapt resource value: 5
			public const int SlidingMenu_behindScrollScale = 5;
			
			// aapt resource value: 4
			public const int SlidingMenu_behindWidth = 4;
			
			// aapt resource value: 11
			public const int SlidingMenu_fadeDegree = 11;
			
			// aapt resource value: 10
			public const int SlidingMenu_fadeEnabled = 10;
			
			// aapt resource value: 0
			public const int SlidingMenu_mode = 0;
			
			// aapt resource value: 13
			public const int SlidingMenu_selectorDrawable = 13;
			
			// aapt resource value: 12
			public const int SlidingMenu_selectorEnabled = 12;
			
			// aapt resource value: 8
			public const int SlidingMenu_shadowDrawable = 8;
			
			// aapt resource value: 9
			public const int SlidingMenu_shadowWidth = 9;
			
			// aapt resource value: 6
			public const int SlidingMenu_touchModeAbove = 6;
			
			// aapt resource value: 7
			public const int SlidingMenu_touchModeBehind = 7;
			
			// aapt resource value: 1
			public const int SlidingMenu_viewAbove = 1;
			
			// aapt resource value: 2
			public const int SlidingMenu_viewBehind = 2;
			
			static Styleable() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Styleable() {
			}
		}
	}
}
#pragma warning restore 1591
