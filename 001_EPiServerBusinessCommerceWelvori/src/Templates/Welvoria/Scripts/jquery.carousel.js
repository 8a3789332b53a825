/* The start page's carousel (Units/Placeable/Carousel.ascx): CarouselController writes
   $("#id").carousel({ images: photos, interval: seconds }), each image with its url, tab name (tabname, HTML-encoded,
   shortened; tabtitle in full), caption, link and title. One slide is shown at a time, the next every interval
   seconds; a tab shows its slide. */
(function ($) {
    $.fn.carousel = function (options) {
        var images = options.images || [];
        return this.each(function () {
            var unit = $(this).empty(), current = 0, timer;
            var slide = $("<a class='enoSlide'></a>").appendTo(unit);
            var picture = $("<img alt='' />").appendTo(slide);
            var caption = $("<span class='enoSlideCaption'></span>").appendTo(slide);
            var tabs = $("<ul class='enoSlideTabs'></ul>").appendTo(unit);
            var show = function (index) {
                var image = images[index];
                current = index;
                slide.attr({ href: image.link, title: image.title });
                picture.attr("src", image.url);
                caption.text(image.caption);
                tabs.children().removeClass("enoActive").eq(index).addClass("enoActive");
            };
            var play = function () {
                clearInterval(timer);
                timer = setInterval(function () {
                    show((current + 1) % images.length);
                }, options.interval * 1000);
            };
            $.each(images, function (index, image) {
                $("<li></li>").html(image.tabname).attr("title", $("<span></span>").html(image.tabtitle).text()).click(function () {
                    show(index);
                    play();
                }).appendTo(tabs);
            });
            if (images.length) {
                show(0);
                play();
            }
        });
    };
})(jQuery);
